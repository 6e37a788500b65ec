namespace Minoza.Model.File
{
    /// <summary>
    /// Result of checking an opened data file against its traceability checksum.
    /// </summary>
    public enum TraceabilityStatus
    {
        NotSet,
        ChecksumDoesntCorrespondToData,
        DataCorruption
    }
}
