namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;

using System;
/// <summary>
/// Flags used to set domain Status for Ascan
/// </summary>
[Flags]
public enum DomainAScanStatusFlag : int
{
    /// <summary>
    /// No data found. Default value.
    /// </summary>
    NoData = 0,

    /// <summary>
    /// Data is available.
    /// </summary>
    HasData = 1 << 0,

    /// <summary>
    /// Saturation was detected in the A_Scan.
    /// </summary>
    Saturated = 1 << 1,

    /// <summary>
    /// No Synchro was detected in the A_Scan.
    /// Warning: If no Synchro was detected, all amplitude from data considered invalid !
    /// </summary>
    NoSynchro = 1 << 2,
}
