/*
 * Two classes describe a group's scan configuration: a group ID plus an optional C-scan setting
 * made of a gate ID and a thickness flag. Both compare field by field. The outer class's equality
 * and hash defer to the inner class's, so the two stay consistent.
 */
using System;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class GroupScansConfiguration
  {
    public int GroupId;

    public GroupCScanConfiguration GroupCScanConfiguration;

    public bool Equals(GroupScansConfiguration other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The static object.Equals treats two null C-scan settings as equal, treats one null as
      // unequal, and otherwise calls GroupCScanConfiguration.Equals.
      return GroupId.Equals(other.GroupId) && Equals(this.GroupCScanConfiguration, other.GroupCScanConfiguration);
    }

    public override bool Equals(object other) { return Equals(other as GroupScansConfiguration); }
    public override int GetHashCode() { unchecked { return (GroupId.GetHashCode() * 397) ^ (GroupCScanConfiguration != null ? GroupCScanConfiguration.GetHashCode() : 0); } }
  }

  public class GroupCScanConfiguration
  {
    public int GateId;

    public bool IsThickness;

    public bool Equals(GroupCScanConfiguration other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
    }

    public override bool Equals(object other) { return Equals(other as GroupCScanConfiguration); }
    /// <summary>
    /// Example: GateId 2 with IsThickness true gives (2 * 397) ^ 1 = 795, because true hashes to 1.
    /// </summary>
    public override int GetHashCode() { unchecked { return (GateId.GetHashCode() * 397) ^ IsThickness.GetHashCode(); } }
  }
}
