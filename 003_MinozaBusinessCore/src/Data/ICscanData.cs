/*
 * One C-scan value with status flags, its gate start, range and threshold, its axis, data type and
 * correction type.
 */
using BaseUtil.Net.Data;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    public interface ICScanData : IUltrasoundData
    {
        bool IsDetected { get; }
        bool IsSynchronized { get; }
        bool IsSaturated { get; }
        bool IsValid { get; }
        bool IsOutOfRange { get; }
        bool IsNoData { get; }
        float Value { get; }
        CScanDataStatus Status { get; }
        DataType Type { get; }
        IReadOnlyAxis Axis { get; }
        float GateStart { get; }
        float GateRange { get; }
        float GateThreshold { get; }
        UltrasoundPositionCorrectionType CorrectionType { get; }
        /// <summary>
        /// Returns the concrete CScanData, the same type that ICScanDataCollectionByContext.CopyTo
        /// writes into.
        /// </summary>
        CScanData ToData();
    }
}
