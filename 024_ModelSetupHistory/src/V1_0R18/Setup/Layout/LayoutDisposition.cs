/*
 * Describes a layout by an identifier, a debug name, a split tree and a scan node, but identity
 * rests on LayoutID alone. Equals and GetHashCode both ignore the name, the split and the scan.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R18.Setup.Enums;
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R18.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R18.Setup.Layout
{
  public class LayoutDisposition : IEquatable<LayoutDisposition>
  {
    public int LayoutID;

    public string DebugName;

    public LayoutItemDispositionSplit Split;

    public LayoutItemDispositionScan Scan;

    public bool Equals(LayoutDisposition other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Two layouts with the same ID are equal even if their split or scan content differs.
      return LayoutID == other.LayoutID;
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LayoutDisposition);
    }

    public override int GetHashCode()
    {
      return LayoutID.GetHashCode();
    }
  }
}
