/*
 * Describes a configured probe: its configuration type, and the chosen transducer and wedge picked
 * from observable lists of compatible ones. It also holds the first pulsing and receiving
 * connectors, mechanical settings and geometry. INumberedElementSolid pairs one transducer element
 * with its solid.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface INumberedElementSolid
    {
        ITransducerElement TransducerElement { get; set; }
        ITransformableSolid TransformableSolid { get; set; }
    }

    public interface IProbe
    {
        event System.Action ProbeConfigurationChanged;

        ProbeId Id { get; }

        /// <summary>
        /// This property is settable, and IsProbeConfigurationTypeSupported lets a caller test a
        /// value before assigning it.
        /// </summary>
        ProbeConfigurationType ProbeConfiguration { get; set; }

        IValueProperty<IProbeData> ConfiguredTransducer { get; }
        IObservableReadOnlyList<IProbeData> CompatibleTransducers { get; }

        IValueProperty<IProbeData> ConfiguredWedge { get; }
        IObservableReadOnlyList<IProbeData> CompatibleWedges { get; }

        INumericProperty<uint> FirstPulsingConnector { get; }
        INumericProperty<uint> FirstReceivingConnector { get; }

        IMechanicalSettings MechanicalSettings { get; }
        IProbeGeometry Geometry { get; }

        bool IsProbeConfigurationTypeSupported(ProbeConfigurationType probeConfigurationType);
        bool IsCompatibleWithDgs { get; }
    }
}
