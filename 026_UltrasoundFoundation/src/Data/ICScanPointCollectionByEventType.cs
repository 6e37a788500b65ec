using System; // obsolete

namespace UltrasoundFoundation.Data
{
    /// <summary>
    /// Points of one gate keyed by gate event type.
    /// </summary>
    [Obsolete("Move this elsewhere if you need it.")]
    public interface ICScanPointCollectionByEventType<TAmplitude, TPosition> : IUltrasoundData, IReadOnlyDataCollection<GateEventType, ICScanPoint<TAmplitude, TPosition>>, IFastCopiable<CScanPoint<TAmplitude, TPosition>>
        where TAmplitude : struct
        where TPosition : struct
    {
    }
}
