namespace Minoza.BusinessCore.DigitalInput
{
    /// <summary>
    /// Digital input command action type
    /// </summary>
    public enum CommandType
	{
        /// <summary>
        /// A command to be executed by the stimulus control application.
        /// </summary>
		Builtin,

        /// <summary>
        /// A command to be executed by an application other than the stimulus control application.
        /// </summary>
        Custom
	}
}
