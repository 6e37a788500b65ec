namespace Minoza.BusinessCore.DigitalInput
{
    /// <summary>
    /// Digital input config action
    /// </summary>
	public interface IDigitalInputCommand
	{
        /// <summary>
        /// Command ID
        /// </summary>
		uint ID { get;}

        /// <summary>
        /// Command type.
        /// </summary>
        CommandType Type { get; }
	}
}
