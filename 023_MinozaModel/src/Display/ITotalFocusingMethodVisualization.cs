using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;

namespace Minoza.Model.Display
{
    /// <summary>
    /// TFM visualization made of a computation zone, an aim and the aim's visibility, each with its
    /// own change event; only IsAimVisible is settable.
    /// </summary>
    public interface ITotalFocusingMethodVisualization
    {
        event Action IsAimVisibleChanged;

        event Action AimChanged;

        event Action ComputationZoneChanged;

        IComputationZone TotalFocusingMethodComputationZone { get; }
        IAim Aim { get; }
        bool IsAimVisible { get; set; }
    }
}
