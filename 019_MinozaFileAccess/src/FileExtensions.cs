namespace Minoza.FileAccess
{
    /// <summary>
    /// Holds extensions shared by file access code; constants compile into callers.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// Temporary data file extension.
        /// </summary>
        public const string X3TemporaryDataExtension = ".odat_temp";
    }
}
