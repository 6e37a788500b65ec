/*
 * Extends a polyline scan for A-scans with gates, legs, gain reference overlays, a grid, sizing
 * and DGS sizing curves and a rectification choice, with an observable visibility flag for each
 * overlay group.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface IAscan : IPolylineScan
    {
        ILayoutGateCollection<UltrasoundTechnology.Gate.GateID> LayoutGateCollection { get; }
        IObservableReadOnlyList<ILineIndicator> Legs { get; }
        IObservableReadOnlyList<ILineIndicator> GainReferenceOverlays { get; }
        IGrid Grid { get; }
        IValueProperty<bool> AreEnabledGatesVisible { get; }
        IValueProperty<bool> AreLegsVisible { get; }
        IValueProperty<bool> AreGainReferenceOverlaysVisible { get; }
        ISizingCurve SizingCurve { get; }
        IReadOnlyList<IUpdatablePolyline> DgsSizingCurves { get; }
        IValueProperty<bool> IsTimeCorrectedGainCurveVisible { get; }
        IChoiceProperty<RectificationType> RectificationTypeChoiceProperty { get; }
        /// <summary>
        /// Attaches a handler that receives A-scan cycles; UnsubscribeCycleHandler takes the same
        /// delegate to detach it.
        /// </summary>
        void SubscribeCycleHandler(AscanCycleHandler cycleHandler);
        void UnsubscribeCycleHandler(AscanCycleHandler cycleHandler);
        /// <summary>
        /// The only settable member of this interface; all the others are get-only.
        /// </summary>
        double AmplitudeAxisRange { get; set; }
    }
}
