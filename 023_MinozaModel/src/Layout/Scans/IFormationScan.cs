/*
 * Extends a surface scan with gates, legs, a context cursor, a weld overlay, center and
 * TcgIndexLine cursors, X axis start and range with a Y axis, S-scan geometry overlays and a
 * formation positions provider.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    public interface IFormationScan : ISurfaceScan
    {
        IObservableReadOnlyList<ITwoDimensionalGate> Gates { get; }
        IValueProperty<bool> AreEnabledGatesVisible { get; }
        /// <summary>
        /// Legs here are two-dimensional cursors, whereas IAscan and IBScan expose legs as line
        /// indicators.
        /// </summary>
        IObservableReadOnlyList<ITwoDimensionalCursor> Legs { get; }
        IValueProperty<bool> AreLegsVisible { get; }
        ITwoDimensionalCursor ContextCursor { get; }
        IWeldOverlay WeldOverlay { get; }
        IValueProperty<bool> IsWeldOverlayVisible { get; }
        IChoiceProperty<RectificationType> RectificationTypeChoiceProperty { get; }
        IPolylineCursor CenterLine { get; }
        IPolylineCursor TcgIndexLine { get; }
        /// <summary>
        /// The X axis is given as separate start and range properties, while the Y axis is a full
        /// IAxis.
        /// </summary>
        INumericProperty<double> XAxisStart { get; }
        INumericProperty<double> XAxisRange { get; }
        IAxis YAxis { get; }
        bool ApplySscanDgsCorrection { get; }
        IGeometryOverlays GeometryOverlaysSScan { get; }
        IFormationPositionsProvider FormationPositionsProvider { get; }
        /// <summary>
        /// Visibility is set only through this method; no matching visibility property is exposed.
        /// </summary>
        void SetUltrasoundCenterLineVisibility(bool isVisible);
    }
}
