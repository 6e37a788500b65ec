/*
 * Full probe builder with orientation, type, and integrated and dual wedge flags. It has
 * sub-builders for the pulser and receiver transducers and for single and dual wedges, plus a
 * change event.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using Minoza.Model.Setup;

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

        /// <summary>
        /// The Initialize overloads match the probe shapes: transducer only, transducer with a
        /// single wedge, or pulser and receiver with a dual wedge.
        /// </summary>
        void Initialize(IPhasedArrayTransducer transducer);
        void Initialize(IPhasedArrayTransducer transducer, IPhasedArraySingleWedge wedge);
        void Initialize(IPhasedArrayTransducer transducer, IPhasedArrayTransducer receiver, IPhasedArrayDualWedge wedge);
    }
}
