namespace Minoza.Model.File
{
    /// <summary>
    /// Why a legacy file could not be converted; carried by the legacy open result and copied to
    /// the open result of the file access. Null there means the conversion succeeded.
    /// </summary>
    public enum LegacyConversionErrorCode
    {
        FileNotFound,
        UnsupportedFile,
    }
}
