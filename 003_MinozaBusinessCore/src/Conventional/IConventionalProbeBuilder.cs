/*
 * Builder for conventional probes that exposes a configuration type choice, an observable
 * integrated-wedge flag, and pulser transducer and wedge sub-builders. After Reset, or Initialize
 * from a probe, a pulser, or a pulser with a wedge, BuildResult produces a ConventionalProbe.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalProbeBuilder
    {
        IChoiceValue<ProbeConfigurationType> Type { get; }
        IObservableValue<bool> IsIntegratedWedge { get; }
        IConventionalTransducerBuilder PulserTransducerBuilder { get; }
        IConventionalWedgeBuilder WedgeBuilder { get; }

        void Reset();
        void Initialize(IConventionalProbe probe);
        void Initialize(IConventionalTransducer pulser);
        void Initialize(IConventionalTransducer pulser, IConventionalWedge wedge);
        ConventionalProbe BuildResult();
    }
}
