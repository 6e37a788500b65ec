/*
 * Conventional beam parameters: a bounded refracted angle, beam scan and index offsets, the probe
 * positioning, and a settable conventional probe.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface IConventionalBeamGenerationParameters : ICommonBeamGenerationParameters, IDisposable
    {
        IBoundedValue<double> RefractedAngle { get; }
        IBoundedValue<double> BeamScanOffset { get; }
        IBoundedValue<double> BeamIndexOffset { get; }
        IProbePositioning ProbePositioning { get; }

        IConventionalProbe Probe { get; set; }
    }
}
