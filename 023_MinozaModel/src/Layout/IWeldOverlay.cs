using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The weld outline drawn over a view.
    /// </summary>
    public interface IWeldOverlay
    {
        /// <summary>
        /// Raised when the sections, the custom segments or the axis ranges change.
        /// </summary>
        event EventHandler OverlayChanged;

        double AxisXStart { get; }

        double AxisXRange { get; }

        double AxisYStart { get; }

        double AxisYRange { get; }

        IReadOnlyList<IWeldOverlaySection> Sections { get; }

        /// <summary>
        /// The segments of a custom weld profile.
        /// </summary>
        IReadOnlyList<ISegment> CustomWeldOverlaySegments { get; }
    }
}
