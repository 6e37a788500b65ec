/*
 * Middle level of the C-scan hierarchy: ushort keys lead to per-event-type collections, with a
 * total point quantity and a flat CScanPoint copy.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]    
    public interface ICScanPointCollectionByGate<TAmplitude, TPosition> : IUltrasoundData, IReadOnlyDataCollection<ushort, ICScanPointCollectionByEventType<TAmplitude, TPosition>>, IFastCopiable<CScanPoint<TAmplitude, TPosition>>
        where TAmplitude : struct
        where TPosition : struct
    {
        int TotalPointQuantity { get; }
    }
}
