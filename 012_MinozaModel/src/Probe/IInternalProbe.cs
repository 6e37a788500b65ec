/*
 * Internal side of a probe. It exposes the configured transducer and wedge as observable values,
 * the mechanical settings and typed conventional and phased-array business probes. It also lets
 * the model push transducer, wedge, geometry and read-only state into the probe.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.Probe
{
    internal interface IInternalProbe : IProbe, System.IDisposable
    {
        event ProbeWedgeChangedHandler ProbeWedgeChanged;

        IInternalMechanicalSettings InternalMechanicalSettings { get; }

        IValueProperty<IProbeData> InternalConfiguredTransducer { get; }

        IObservableValue<IProbeData> InternalConfiguredWedge { get; }

        IConventionalProbe ConventionalBusinessProbe { get; }
        
        IPhasedArrayProbe PhasedArrayBusinessProbe { get; }

        /// <summary>
        /// The business probe arrives as object, and two flags select whether the transducer, the
        /// wedge or both are refreshed.
        /// </summary>
        void UpdateBusinessProbe(object businessProbe, bool updateTransducer, bool updateWedge);

        void SetHasGeometry(bool hasGeometry);

        void UpdateTransducerReadonly(bool value);

        void SetTransducer(IProbeData probeData);

        void SetWedge(IProbeData probeData);
        
        void UpdateBusinessGeometry(ISpecimen specimen);
    }
}
