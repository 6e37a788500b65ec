/*
 * Zoom and pan state: a zoom factor and a zoomable flag, each with a change event, plus a bounded
 * pan factor. IsZoomed tests whether it is zoomed, and instances can be compared for equality with
 * other zoom and pan views.
 */
using BaseUtil.Net.Value;
using System;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IReadOnlyZoomPan : IEquatable<IReadOnlyZoomPan>
    {
        event Action IsZoomableChanged;

        event Action ZoomFactorChanged;

        bool IsZoomable { get; set; }

        double ZoomFactor { get; set; }

        IBoundedValue<double> PanFactor { get; }

        bool IsZoomed();
    }
}
