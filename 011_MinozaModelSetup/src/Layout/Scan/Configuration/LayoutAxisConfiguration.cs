/*
 * Configures one axis of a scan view: its kind and orientation, inversion, ruler, gate indicators,
 * grid, zoom, and its list of cursors.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        public AxisType Type;
        public OrientationType AxisOrientation;
        public Boolean Invert;
        public Boolean ShowRuler;
        public Boolean ShowGateIndicators;
        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;
        public List<LayoutItemCursor> Cursors;
    }
}
