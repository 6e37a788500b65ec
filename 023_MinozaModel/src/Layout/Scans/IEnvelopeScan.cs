/*
 * Extends a polyline scan with envelope overlays, geometry overlays and handlers for
 * two-dimensional cycles.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;

namespace Minoza.Model.Layout.Scans
{
    public interface IEnvelopeScan : IPolylineScan
    {
        /// <summary>
        /// UnsubscribeCycleHandler removes a handler that was added here.
        /// </summary>
        void SubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler);
        void UnsubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler);
        IObservableReadOnlyList<IEnvelopeOverlay> EnvelopeOverlays { get; }

        IGeometryOverlays GeometryOverlays { get; }
    }
}
