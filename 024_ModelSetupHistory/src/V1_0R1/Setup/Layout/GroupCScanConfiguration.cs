/*
 * Identifies a group's C-Scan setting by gate id and thickness flag, with value equality over both
 * fields.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R1.Setup.Enums;
using ModelSetupHistory.V1_0R1.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R1.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R1.Setup.Layout
{
  public class GroupCScanConfiguration
  {
    public int GateId;

    public bool IsThickness;

    public bool Equals(GroupCScanConfiguration other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
    }

    public override bool Equals(object other)
    {
      // The as cast yields null for any other type, and the typed Equals returns false for null.
      return Equals(other as GroupCScanConfiguration);
    }

    public override int GetHashCode()
    {
      // unchecked lets GateId * 397 wrap on overflow instead of throwing. For example, GateId 2
      // with IsThickness true gives 794 ^ 1 = 795.
      return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
    }
  }
}
