/*
 * Holds the axis ranges, weld sections and custom segments of a weld overlay, and raises
 * OverlayChanged whenever any of them is set so listeners can redraw.
 */
using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Layout.Overlays
{
    internal class WeldOverlay : IWeldOverlay
    {
        public event EventHandler OverlayChanged;

        public double AxisXStart { get; private set; }
        public double AxisXRange { get; private set; }
        public double AxisYStart { get; private set; }
        public double AxisYRange { get; private set; }

        private IReadOnlyList<IWeldOverlaySection> _sections;

        public IReadOnlyList<IWeldOverlaySection> Sections
        {
            get => _sections;
            set
            {
                // Assigning a list that Equals the current one raises no event; for lists without
                // their own Equals this means the same instance.
                if (value.Equals(_sections))
                {
                    return;
                }

                _sections = value;
                OverlayChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private IReadOnlyList<ISegment> _customWeldOverlaySegments;
        public IReadOnlyList<ISegment> CustomWeldOverlaySegments
        {
            get => _customWeldOverlaySegments;
            // Unlike Sections, this setter raises OverlayChanged even when the same list is
            // assigned again.
            set
            {
                _customWeldOverlaySegments = value;
                OverlayChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// All four values are stored before the single event, so listeners never see a partial
        /// update.
        /// </summary>
        public void UpdateAxes(double axisXStart, double axisXRange, double axisYStart, double axisYRange)
        {
            AxisXStart = axisXStart;
            AxisXRange = axisXRange;
            AxisYStart = axisYStart;
            AxisYRange = axisYRange;

            OverlayChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
