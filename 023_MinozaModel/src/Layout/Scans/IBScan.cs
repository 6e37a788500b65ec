/*
 * Extends a surface scan for B-scans with gates, legs and their visibility flags, a data cursor,
 * measure and reference hyperbolic cursors, a rectification choice and a data source index with a
 * change event.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Data;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.Model.Layout.Scans
{
    public interface IBScan : ISurfaceScan
    {
        event Action<Int32> DataSourceIndexChanged;
        IObservableReadOnlyList<ITwoDimensionalGate> Gates { get; }
        IValueProperty<bool> AreEnabledGatesVisible { get; }
        int DataSourceIndex { get; }
        ITwoDimensionalCursor DataCursor { get; }
        /// <summary>
        /// Both hyperbolic cursors are two-dimensional cursors like DataCursor, so each has its own
        /// axes, segments and label properties.
        /// </summary>
        ITwoDimensionalCursor MeasureHyperbolicCursor { get; }
        ITwoDimensionalCursor ReferenceHyperbolicCursor { get; }
        IChoiceProperty<RectificationType> RectificationTypeChoiceProperty { get; }
        IObservableReadOnlyList<ILineIndicator> Legs { get; }
        IValueProperty<bool> AreLegsVisible { get; }
    }
}
