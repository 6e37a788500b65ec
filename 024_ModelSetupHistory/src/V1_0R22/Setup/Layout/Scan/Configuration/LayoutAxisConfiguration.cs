/*
 * Settings for one axis of a scan view: type, orientation, inversion, ruler and gate indicators,
 * grid, zoom and cursors.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration
{
    public class LayoutAxisConfiguration
    {
        public AxisType Type;
        public OrientationType AxisOrientation;
        public bool Invert;
        public bool ShowRuler;
        public bool ShowGateIndicators;
        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<LayoutItemCursor> Cursors;
    }
}
