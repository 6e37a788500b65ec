/*
 * One gate's C-scan points keyed by gate event type, with shared axes, the gate identifier and
 * bulk copy.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
    public interface ICScanPointByEventTypeCollection : IUltrasoundData, IReadOnlyDataCollection<GateEventType, ICScanPoint>
    {
        IAxis AmplitudeAxis { get; }
        IAxis AbsoluteTimeAxis { get; }
        IAxis RelativeTimeAxis { get; }
        ushort GateId { get; }

        int CopyTo(CScanPoint[] destination, int destinationOffset);
    }
}
