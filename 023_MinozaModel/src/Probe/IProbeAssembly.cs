/*
 * Describes a probe assembly on a device. It holds a pulser probe and an optional receiver probe,
 * whose presence is governed by HasReceiver. It also has pitch-catch values such as leg count,
 * crossing depth and probe separation, plus mechanical settings and skew operations.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IProbeAssembly
    {
        event System.Action HasReceiverChanged;
        IValueProperty<string> UserName { get; }
        IDevice ParentDevice { get; }
        ProbeId ProbeIdentifier { get; }
        IProbe Pulser { get; }
        IValueProperty<IProbe> Receiver { get; }
        bool HasReceiver { get; set; }

        INumericProperty<int> LegCount { get; }
        INumericProperty<double> CrossingDepthPercentage { get; }
        INumericProperty<double> CrossingDepth { get; }
        INumericProperty<double> ProbeSeparation { get; }
        IValueProperty<bool> IsCentered { get; }

        IMechanicalSettings MechanicalSettings { get; }

        void FlipSkew();
        bool IsStandardPitchCatchProbeAssembly();
        bool CanChangeProbeAssemblySkew();
        /// <summary>
        /// Sets the configuration type and the receiver flag together in one call.
        /// </summary>
        void UpdateConfiguration(ProbeConfigurationType probeConfigurationType, bool hasReceiver);
    }
}
