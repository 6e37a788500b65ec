/*
 * Read-only C-scan value: one float with its Status, data type and axis, plus detection,
 * synchronization, saturation, validity and out-of-range flags.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.ICScanData")]        
    public interface ICScanData : IUltrasoundData
    {
        bool IsDetected { get; }
        bool IsSynchronized { get; }
        bool IsSaturated { get; }
        bool IsValid { get; }
        bool IsOutOfRange { get; }
        float Value { get; }
        Status Status { get; }
        DataType Type { get; }
        IAxis Axis { get; }
    }
}
