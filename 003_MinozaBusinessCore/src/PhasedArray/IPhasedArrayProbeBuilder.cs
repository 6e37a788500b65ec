/*
 * Extends the base probe builder with orientation and type choices, observable integrated and dual
 * wedge flags, and sub-builders for the transducer, receiver, wedge and dual wedge. Its three
 * Initialize overloads start from a transducer alone, a transducer with a wedge, or a transducer
 * with a receiver and a dual wedge.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayProbeBuilder : IPhasedArrayBaseProbeBuilder
    {
        IChoiceValue<TransducerOrientation> Orientation { get; }

        IChoiceValue<ProbeType> Type { get; }

        IObservableValue<bool> IsIntegratedWedge { get; }

        IObservableValue<bool> IsDualWedge { get; }

        IPhasedArrayTransducerBuilder TransducerBuilder { get; }

        IPhasedArrayTransducerBuilder ReceiverBuilder { get; }

        IPhasedArrayWedgeBuilder WedgeBuilder { get; }

        IPhasedArrayDualWedgeBuilder DualWedgeBuilder { get; }

        event ProbeChanged Changed;

        void Initialize(IPhasedArrayTransducer transducer);

        void Initialize(IPhasedArrayTransducer transducer, IPhasedArrayWedge wedge);

        void Initialize(IPhasedArrayTransducer transducer, IPhasedArrayTransducer receiver, IPhasedArrayDualWedge wedge);
    }
}
