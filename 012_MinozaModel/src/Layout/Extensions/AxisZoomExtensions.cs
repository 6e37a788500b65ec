/*
 * Scrolls an axis zoom window so given values become visible while its width stays the same.
 * KeepValueInZoom shifts the window toward a single value. KeepValuesInZoom first widens the
 * window to the larger of its current width and max minus min, then shifts it past max and after
 * that past min. An optional fraction of the width is left as margin beyond the value.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using System;

namespace Minoza.Model.Layout.Extensions
{
    internal static class AxisZoomExtensions
    {
        public static void KeepValueInZoom(
            this IAxisZoom axisZoom,
            double value,
            double percentageFromEnd = 0)
        {
            var zoomDelta = axisZoom.ZoomEnd.Value - axisZoom.ZoomStart.Value;

            // A value inside the window changes nothing. With window 0..10, value 15 and
            // percentageFromEnd 0.1, the end becomes 15 + 10 × 0.1 = 16 and the start becomes 6.
            if (value > axisZoom.ZoomEnd.Value)
            {
                axisZoom.ZoomEnd.Value = value + zoomDelta * percentageFromEnd;
                axisZoom.ZoomStart.Value = axisZoom.ZoomEnd.Value - zoomDelta;
            }
            else if (value < axisZoom.ZoomStart.Value)
            {
                axisZoom.ZoomStart.Value = value - zoomDelta * percentageFromEnd;
                axisZoom.ZoomEnd.Value = axisZoom.ZoomStart.Value + zoomDelta;
            }
        }

        public static void KeepValuesInZoom(
            this IAxisZoom axisZoom,
            double min,
            double max,
            double percentageFromEnd = 0)
        {
            if (max <= axisZoom.ZoomEnd.Value && min >= axisZoom.ZoomStart.Value)
            {
                return;
            }

            // With window 0..10, min 5, max 25 and no margin, the width becomes 20, the end 25 and
            // the start 5.
            var zoomDelta = Math.Max(axisZoom.ZoomEnd.Value - axisZoom.ZoomStart.Value, max - min);

            if (max > axisZoom.ZoomEnd.Value)
            {
                axisZoom.ZoomEnd.Value = max + zoomDelta * percentageFromEnd;
                axisZoom.ZoomStart.Value = axisZoom.ZoomEnd.Value - zoomDelta;
            }

            // This check runs after the max branch and uses the ZoomStart that branch may have
            // just moved.
            if (min < axisZoom.ZoomStart.Value)
            {
                axisZoom.ZoomStart.Value = min - zoomDelta * percentageFromEnd;
                axisZoom.ZoomEnd.Value = axisZoom.ZoomStart.Value + zoomDelta;
            }
        }
    }
}
