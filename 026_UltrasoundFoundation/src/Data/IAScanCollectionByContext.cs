/*
 * Read-only group of A-scans under ushort keys, with a total point quantity and bulk amplitude,
 * position and Status copies over the group.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.IAScanCollection")]    
    public interface IAScanCollectionByContext<TAmplitude, TPosition> : IUltrasoundData, IReadOnlyDataCollection<ushort, IAScan<TAmplitude, TPosition>>, IAScanFastCopiable<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        int TotalPointQuantity { get; }
    }
}
