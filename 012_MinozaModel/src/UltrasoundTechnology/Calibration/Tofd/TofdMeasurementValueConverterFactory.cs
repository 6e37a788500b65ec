/*
 * Builds a TofdMeasurementValueConverter for a group after checking that the group is conventional
 * TOFD and that its probe assembly has a receiver. The converter is wired to the group's total
 * velocity for the current wave type and to the probe assembly's separation.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Probe;
using Minoza.Model.Position;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using BaseUtil.Net;

namespace Minoza.Model.UltrasoundTechnology.Calibration.Tofd
{
    internal static class TofdMeasurementValueConverterFactory
    {
        public static TofdMeasurementValueConverter Create(IInternalGroup targetGroup)
        {
            IInternalFormationSettings formationSettings = targetGroup.InternalFormationSettings;

            // A wrong formation or technique raises ArgumentException, while a probe assembly
            // without a receiver raises InvalidOperationException.
            if (formationSettings.Type.Value != FormationType.Conventional) throw new ArgumentException(string.Format("Cannot create a TOFD converter that targets a '{0}' formation.", formationSettings.Type), "targetGroup");
            if (formationSettings.Conventional.Value.InspectionTechnique.Value != InspectionTechnique.Tofd) throw new ArgumentException("Cannot create a TOFD converter that targets a non-TOFD formation.", "targetGroup");

            IProbeAssembly probeAssembly = targetGroup.SourceProbeAssembly.Value;
            if (!probeAssembly.HasReceiver) throw new InvalidOperationException("A TOFD formation must have a receiver.");

            // The velocity property is picked once, for the wave type current at creation, and the
            // converter then reads that same property object on every conversion.
            INumericProperty<double> velocity = targetGroup.Velocity.GetCurrentWaveTypeVelocity().TotalVelocity;
            INumericProperty<double> pcs = probeAssembly.ProbeSeparation;

            return new TofdMeasurementValueConverter(velocity, pcs);
        }
    }
}
