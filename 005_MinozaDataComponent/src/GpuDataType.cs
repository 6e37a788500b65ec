using BaseUtil.Net;
using System;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Bits can be combined, and bit 11 is unused. The bit positions are part of the contract, so
    /// do not renumber them.
    /// </summary>
    [FlagsAttribute]
    public enum GpuDataType : ushort
    {
        None = 0,
        AscanData = 1 << 0,
        BscanData = 1 << 1,
        BscanMerged = 1 << 2,
        CscanData = 1 << 3,
        DscanData = 1 << 4,
        SscanData = 1 << 5,
        TfmTopData = 1 << 6,
        TfmSideData = 1 << 7,
        TfmEndData = 1 << 8,
        TfmTopGateData = 1 << 9,
        TfmSideGateData = 1 << 10,
        Readings = 1 << 12,
        MinThicknessReadings = 1 << 13,

        /// <summary>
        /// Recordable, finite seized data
        /// </summary>
        HistoricalData = BscanData | BscanMerged | CscanData | TfmTopData | TfmSideData | TfmTopGateData | TfmSideGateData,

        /// <summary>
        /// Low bandwidth volatile current value
        /// </summary>
        SnapshotData = AscanData | SscanData | TfmEndData,

        /// <summary>
        /// Readings and MinThickness
        /// </summary>
        ReadingsData = Readings | MinThicknessReadings,

        /// <summary>
        /// DscanData and the reading bits are not part of AllDataTypes.
        /// </summary>
        AllDataTypes = HistoricalData | SnapshotData,
    }

    /// <summary>
    /// Per-sample status bits, where 0 means no status and 0xff means every bit is set.
    /// </summary>
    [FlagsAttribute]
    public enum GpuStatusFlags : byte
    {
        /// <remarks>
        /// Specific value of GpuStatusFlags.NoDataMask
        /// (No Status)
        /// </remarks>
        NoDataMask = 0x0,

        Detected = 0x1,

        /// <remarks>Channel is not Saturated</remarks>
        NotSaturated = 0x2,

        Synchro = 0x4,

        WithinRange = 0x8,

        /// <remarks>
        /// Specific value of GpuStatusFlags.NormalMask
        /// (Has Status)
        /// </remarks>
        NormalMask = 0xff
    }
}
