using System;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Picks between the phased-array conventional and TFM formation visualizations. IsVisible is
    /// settable while CurrentType is read-only, and each raises its own change event. Both
    /// sub-visualizations are exposed.
    /// </summary>
    public interface IFormationVisualization
    {
        event Action IsVisibleChanged;
        event Action CurrentTypeChanged;

        bool IsVisible { get; set; }

        VisualizationType CurrentType { get; }

        IPhasedArrayConventionalVisualization PhasedArrayConventionalVisualization { get; }

        ITotalFocusingMethodVisualization TotalFocusingMethodVisualization { get; }
    }
}
