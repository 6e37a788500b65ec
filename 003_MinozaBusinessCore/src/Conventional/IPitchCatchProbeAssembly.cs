/*
 * Pitch-catch pair of a pulser probe and a receiver probe, each with its own positioning. Bounded
 * values cover separation, crossing depth as both a depth and a percentage, skew, and index and
 * scan offsets. UpdateGeometry and the UpdateBeamSpread event round out the contract.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.Conventional
{
    public interface IPitchCatchProbeAssembly
    {
        event Action UpdateBeamSpread;

        IConventionalProbe PulserProbe { get; }
        IConventionalProbe ReceiverProbe { get; }
        IBoundedValue<double> ProbeCenterSeparation { get; }
        IBoundedValue<double> CrossingDepthPercentage { get; }
        IBoundedValue<double> CrossingDepth { get; }
        IBoundedValue<double> Skew { get; }
        IBoundedValue<double> IndexOffset { get; }
        IBoundedValue<double> ScanOffset { get; }
        IProbePositioning PulserPositioning { get; }
        IProbePositioning ReceiverPositioning { get; }
        void UpdateGeometry();
    }
}
