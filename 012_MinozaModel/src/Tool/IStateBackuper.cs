namespace Minoza.Model.Tool
{
    /// <summary>
    /// A simple state backuper mechanism.
    /// </summary>
    internal interface IStateBackuper
    {
        /// <summary>
        /// Save the current state.
        /// </summary>
        /// <returns>The restorer that will restore the saved current state.</returns>
        IStateRestorer Backup();
    }
}
