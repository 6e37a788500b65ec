/*
 * Bare grid data for a layout item: whether the grid shows and its Color. There are no methods.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R21.Setup.Enums;
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R21.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R21.Setup.Layout
{
  public class LayoutItemGrid
  {
    public bool ShowGrid;

    public Color Color;
  }
}
