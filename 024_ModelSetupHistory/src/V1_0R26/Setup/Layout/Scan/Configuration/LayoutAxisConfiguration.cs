/*
 * Settings for one axis of a scan graphic: its type and orientation, inversion, ruler and
 * gate-indicator switches, grid and zoom definitions, and the cursors placed on that axis.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout.Scan.Configuration
{
   public class LayoutAxisConfiguration
   {
      public AxisType                  Type;
      public OrientationType           AxisOrientation;
      public bool                      Invert;
      public bool                      ShowRuler;
      public bool                      ShowGateIndicators;
      public AxisGridDefinition        GridDefinition;
      public LayoutItemZoom            Zoom;
      public List<LayoutItemCursor>    Cursors;
   }
}
