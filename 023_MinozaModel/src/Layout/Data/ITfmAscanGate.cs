/*
 * Describes a gate on a TFM A-scan by id, color and visibility, with threshold and start and end
 * depth ratios as floats, and a Changed event.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;

namespace Minoza.Model.Layout.Data
{
    public interface ITfmAscanGate
    {
        event Action Changed;

        GateID Id { get; }
        Color Color { get; }
        bool IsVisible { get; }

        float ThresholdRatio { get; }
        float StartDepthRatio { get; }
        float EndDepthRatio { get; }
    }
}
