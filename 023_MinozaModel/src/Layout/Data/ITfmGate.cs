/*
 * Describes a gate by a visibility flag and three float ratios, with a parameterless Changed event
 * for listeners.
 */
using System;

namespace Minoza.Model.Layout.Data
{
    public interface ITfmGate
    {
        event Action Changed;
        bool IsVisible { get; }

        float ThresholdRatio { get; }
        float StartDepthRatio { get; }
        float EndDepthRatio { get; }
    }
}
