/*
 * Describes a pitch-catch setup made of separate pulser and receiver probes, each with its own
 * positioning. It exposes bounded geometry values, including crossing depth as both a distance and
 * a percentage, plus UpdateGeometry and a beam-spread update event.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using System;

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
