/*
 * Axis grid description as public fields only: a non-negative uint cell count, Start and End
 * doubles, and two LineStyle settings, with no logic.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R22.Setup.Enums;
using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R22.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R22.Setup.Layout
{
  public class AxisGridDefinition
  {
    public uint CellQuantity;

    public double Start;

    public double End;

    public LineStyle LineStyle;

    public LineStyle BoundaryLineStyle;
  }
}
