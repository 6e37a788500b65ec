/*
 * Plain cursor settings for a layout item: a CursorType, a visibility flag and a double Value,
 * with no checks or behavior.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R20.Setup.Enums;
using ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R20.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R20.Setup.Layout
{
  public class LayoutItemCursor
  {
    public CursorType Type;

    public bool Show;

    public double Value;
  }
}
