namespace Minoza.Model.File
{
    /// <summary>
    /// Result of import probe remotely command.
    /// </summary>
    public enum ImportProbeResult
    {
        /// <summary>
        /// Success of a probe import.
        /// </summary>
        Success,
        /// <summary>
        /// The key is already in use.
        /// </summary>
        KeyConflict,
        InvalidFile,
        DataSourceError
    }
}
