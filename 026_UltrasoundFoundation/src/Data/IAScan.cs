/*
 * Read-only contract for one A-scan: a point count, a saturation flag, and amplitude and position
 * by index, with bulk copies from the fast-copy interface.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.IAScan")]    
    public interface IAScan<TAmplitude, TPosition> : IUltrasoundData, IAScanFastCopiable<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        int PointCount { get; }

        bool IsSaturated { get; }

        TAmplitude AmplitudeAt(int index);

        TPosition PositionAt(int index);
    }
}
