/*
 * Generic C-scan point: a struct amplitude and a struct position with Status and detection,
 * synchronization, saturation and out-of-range flags, but no validity flag.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.ICScanPoint")]            
    public interface ICScanPoint<TAmplitude, TPosition> : IUltrasoundData
        where TAmplitude : struct
        where TPosition : struct
    {
        bool IsDetected { get; }
        bool IsSynchronized { get; }
        bool IsSaturated { get; }
        bool IsOutOfRange { get; }
        Status Status { get; }
        TAmplitude Amplitude { get; }
        TPosition Position { get; }
    }
}
