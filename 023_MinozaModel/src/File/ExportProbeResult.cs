namespace Minoza.Model.File
{
    /// <summary>
    /// Result of exporting to key probe call.
    /// </summary>
    public enum ExportProbeResult
    {
        /// <summary>
        /// Spelled as it stands; renaming it changes the name of the enum value.
        /// </summary>
        Suceess,
        KeyNotFound,
        AccessDenied,
        DataSourceError
    }
}
