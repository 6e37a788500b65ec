namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;

using System;

/// <summary>
/// Flags wused to set domain Status for Tfm Column
/// </summary>
[Flags]
public enum DomainTfmColumnStatusFlag : int
{
    /// <summary>
    /// Data is available.
    /// </summary>
    HasData = 1 << 0,

    /// <summary>
    /// Saturation was detected for this TFM column.
    /// </summary>
    Saturated = 1 << 1,
}
