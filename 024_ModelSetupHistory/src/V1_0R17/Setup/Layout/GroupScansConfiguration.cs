/*
 * Pairs a group id with its C-scan configuration and gives value equality over both, while hashing
 * only the id.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R17.Setup.Enums;
using ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R17.Setup.Layout.NodeDefinitions;

namespace ModelSetupHistory.V1_0R17.Setup.Layout
{
  /// <summary>
  /// Links a group to its C-scan configuration. Static object.Equals treats two null configurations
  /// as equal.
  /// </summary>
  public class GroupScansConfiguration
  {
    public int GroupId;

    public GroupCScanConfiguration GroupCScanConfiguration;

    public bool Equals(GroupScansConfiguration other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // When both configurations are non-null, the comparison falls to the configuration's own
      // Equals.
      return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
    }

    public override bool Equals(object other)
    {
      return Equals(other as GroupScansConfiguration);
    }

    public override int GetHashCode()
    {
      // Hashing only GroupId stays consistent with Equals, because equal objects always share an
      // id and therefore always share a hash.
      return GroupId.GetHashCode();
    }
  }
}
