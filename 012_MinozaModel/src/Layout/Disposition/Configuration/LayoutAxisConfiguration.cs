/*
 * Holds the layout settings for one axis of a scan graphic: type, orientation, direction, unit,
 * ruler and gate indicator flags, plus a zoom and a cursor list.
 */
using Minoza.Model.Data;
using BaseUtil.Net.Unit;
using System.Collections;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Disposition.Configuration
{
    class LayoutAxisConfiguration
    {
        #region Public Properties

        public AxisType Type { get; set; }
        public Orientation AxisOrientation { get; set; }
        public Direction Direction { get; set; }
        public UnitType Unit { get; set; }
        public bool ShowRuler { get; set; }
        public bool ShowGateIndicators { get; set; }
        /// <summary>
        /// Zoom and Cursors are get-only and created with the object, so callers fill them in
        /// place.
        /// </summary>
        public LayoutZoom Zoom { get; } = new LayoutZoom();
        public IList<LayoutCursor> Cursors { get; } = new List<LayoutCursor>();

        #endregion
    }
}
