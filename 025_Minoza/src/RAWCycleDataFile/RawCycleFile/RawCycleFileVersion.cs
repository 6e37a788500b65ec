namespace Minoza.RAWCycleDataFile.RawCycleFile;

/// <summary>
/// Application versions recorded in a raw cycle file.
/// </summary>
public static class RawCycleFileVersion
{
    /// <summary>
    /// Stands for a version the file does not record.
    /// </summary>
    public const string UnknownVersion = "Unknown";
}
