using System;
using BaseUtil.Net.Math;

namespace Minoza.Model.Tool
{
    public static class ZoomPanUtils
    {
        /// <summary>
        /// Default value for the zoom factor.
        /// </summary>
        public const double DefaultZoomFactor = 1d;

        /// <summary>
        /// Minimum value for the zoom factor. A value below this minimum will be clipped.
        /// </summary>
        public const double MinimumZoomFactor = 1d;

        /// <summary>
        /// Maximum value for the zoom factor. A value beyond this maximum will be clipped.
        /// </summary>
        public const double MaximumZoomFactor = 10000d;

        /// <summary>
        /// Default value for the pan factor.
        /// </summary>
        public const double DefaultPanFactor = 0.5d;

        /// <summary>
        /// Minimum value for the pan factor. A value below this minimum will be clipped.
        /// </summary>
        public const double MinimumPanFactor = 0d;

        /// <summary>
        /// Maximum value for the pan factor. A value beyond this maximum will be clipped.
        /// </summary>
        public const double MaximumPanFactor = 1d;

        /// <summary>
        /// Determines if a zoom factor is valid, i.e. between <see cref="MinimumZoomFactor"/> and <see cref="MaximumZoomFactor"/>.
        /// </summary>
        /// <param name="factor">The zoom factor.</param>
        /// <returns><see langword="true"/> if valid <see langword="false"/> otherwise.</returns>
        public static bool IsZoomFactorValid(double factor)
        {
            // Approximate comparisons, so a value a hair outside the bounds still counts as valid.
            return factor.IsGreaterThanOrEqual(MinimumZoomFactor) && factor.IsSmallerThanOrEqual(MaximumZoomFactor);
        }

        /// <summary>
        /// Determines if a pan factor is valid, i.e. between <see cref="MinimumPanFactor"/> and <see cref="MaximumPanFactor"/>.
        /// </summary>
        /// <param name="factor">The pan factor.</param>
        /// <returns><see langword="true"/> if valid <see langword="false"/> otherwise.</returns>
        public static bool IsPanFactorValid(double factor)
        {
            return factor.IsGreaterThanOrEqual(MinimumPanFactor) && factor.IsSmallerThanOrEqual(MaximumPanFactor);
        }

        /// <summary>
        /// Determines if a zoom and a pan factor are valid, i.e. between their respective minimum and maximum boundaries.
        /// </summary>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="panFactor">The pan factor.</param>
        /// <returns><see langword="true"/> if both are valid <see langword="false"/> otherwise.</returns>
        public static bool AreZoomAndPanFactorValid(double zoomFactor, double panFactor)
        {
            return IsZoomFactorValid(zoomFactor) && IsPanFactorValid(panFactor);
        }

        /// <summary>
        /// Ensures a zoom factor and a pan factor are valid, i.e. between their respective minimum and maximum boundaries.
        /// </summary>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="panFactor">The pan factor.</param>
        /// <exception cref="ArgumentException">Thrown if either factor is invalid.</exception>
        public static void EnsureZoomAndPanFactorAreValid(double zoomFactor, double panFactor)
        {
            if (!AreZoomAndPanFactorValid(zoomFactor, panFactor))
            {
                throw new ArgumentException("Invalid zoom and/or pan factor.");
            }
        }

        /// <summary>
        /// Calculates the zoom factor of an axis from its limits and its zoomed limits.
        /// </summary>
        /// <param name="start">The start of the axis.</param>
        /// <param name="end">The end of the axis.</param>
        /// <param name="zoomedStart">The start of the zoomed axis.</param>
        /// <param name="zoomedEnd">The end of the zoomed axis.</param>
        /// <returns>The zoom factor.</returns>
        public static double CalculateZoomFactor(double start, double end, double zoomedStart, double zoomedEnd)
        {
            return CalculateZoomFactor(end - start, zoomedEnd - zoomedStart);
        }

        /// <summary>
        /// Calculates the zoom factor from a range and a zoomed range.
        /// </summary>
        /// <param name="range">The axis range.</param>
        /// <param name="zoomedRange">The zoomed axis range.</param>
        /// <returns>The zoom factor.</returns>
        /// <remarks>If any of the limits is so small that they are considered equal, zoom will be 1. This allows pan calculation when some limit is 0 and zoom is not 1.</remarks>
        public static double CalculateZoomFactor(double range, double zoomedRange)
        {
            // A zero zoomed range would divide by zero, so the default factor 1 is returned
            // instead.
            if (zoomedRange.AreApproximatelyEqual(0d))
            {
                return DefaultZoomFactor;
            }

            // Example: range 100, zoomed range 20 gives 5; zoomed range 200 gives 0.5, which is
            // clipped to 1.
            return (range / zoomedRange).Clip(MinimumZoomFactor, MaximumZoomFactor);
        }

        /// <summary>
        /// Calculates the pan factor of an axis from its limits and its zoomed limits.
        /// </summary>
        /// <param name="start">The start of the axis.</param>
        /// <param name="end">The end of the axis.</param>
        /// <param name="zoomedStart">The start of the zoomed axis.</param>
        /// <param name="zoomedEnd">The end of the zoomed axis.</param>
        /// <returns>The pan factor.</returns>
        public static double CalculatePanFactor(double start, double end, double zoomedStart, double zoomedEnd)
        {
            double range = end - start;
            double zoomedRange = zoomedEnd - zoomedStart;
            double panRange = range - zoomedRange;

            // With no room to pan (the zoomed range equals the full range), the view counts as
            // centred at 0.5.
            if (panRange.AreApproximatelyEqual(0d))
            {
                return DefaultPanFactor;
            }

            // Example: axis 0..100, zoomed 20..40 gives pan range 80 and pan (20-0)/80 = 0.25.
            return ((zoomedStart - start) / panRange).Clip(MinimumPanFactor, MaximumPanFactor);
        }

        /// <summary>
        /// Calculates the zoomed limits along an axis, with specified limits, zoom and pan factor.
        /// </summary>
        /// <param name="start">The start of the axis.</param>
        /// <param name="end">The end of the axis.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="panFactor">The pan factor.</param>
        /// <param name="zoomedStart">The start of the zoomed axis.</param>
        /// <param name="zoomedEnd">The end of the zoomed axis.</param>
        /// <exception cref="ArgumentException">Thrown if the zoom or pan factor is invalid.</exception>
        public static void CalculateZoomedLimitsFromLimitsAndFactors(double start, double end, double zoomFactor, double panFactor, out double zoomedStart, out double zoomedEnd)
        {
            // Invalid factors throw before any computation, so no partial output is produced.
            EnsureZoomAndPanFactorAreValid(zoomFactor, panFactor);

            double range = end - start;
            double zoomedRange = range / zoomFactor;
            // Example: axis 0..100, zoom 4, pan 0.25 gives zoomed range 25, offset 18.75, limits
            // 18.75..43.75.
            double panRange = (range - zoomedRange) * panFactor;

            zoomedStart = start + panRange;
            zoomedEnd = zoomedStart + zoomedRange;
        }

        /// <summary>
        /// Calculates and returns the pan value (in % of current pan range) based on the zoom factor and the current center.
        /// After calling the method, panning/scrolling can be done programatically i.w.o. the AxisY
        /// </summary>
        /// <param name="zoomFactor">The zoom factor</param>
        /// <param name="center">Current center of the diagram in Axis units</param>
        /// <param name="axisStart">Start value of the Axis</param>
        /// <param name="axisEnd">End value of the Axis</param>
        /// <returns>Pan percentage (value between 0 and 1) pan value gets clipped</returns>
        public static double GetPanFromCenter(double zoomFactor, double center, double axisStart, double axisEnd)
        {
            // At zoom 1 the pan range is zero, so this check also avoids a division by zero below.
            if (zoomFactor.AreApproximatelyEqual(1d))
            {
                // defined as top positioned
                return 0d;
            }

            double axisrange = axisEnd - axisStart;
            double zoomedRangeAct = axisrange / zoomFactor;
            double panRange = axisrange - zoomedRangeAct;
            // Centre minus half the zoomed range is the zoomed start. Example: axis 0..100, zoom
            // 4, centre 50 gives (50-12.5)/75 = 0.5.
            return ((center - axisStart - zoomedRangeAct / 2d) / panRange).Clip(MinimumPanFactor, MaximumPanFactor);
        }
    }
}
