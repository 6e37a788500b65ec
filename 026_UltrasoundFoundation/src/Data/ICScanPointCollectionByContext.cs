/*
 * Top level of a keyed C-scan hierarchy: ushort keys lead to per-gate collections, and the whole
 * level copies flat into a CScanPoint array.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]    
    public interface ICScanPointCollectionByContext<TAmplitude, TPosition> : IUltrasoundData, IReadOnlyDataCollection<ushort, ICScanPointCollectionByGate<TAmplitude, TPosition>>, IFastCopiable<CScanPoint<TAmplitude, TPosition>>
        where TAmplitude : struct
        where TPosition : struct
    {
        int TotalPointQuantity { get; }
    }
}
