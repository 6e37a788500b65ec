/*
 * Ties a group id to an optional C-scan configuration, with value equality over both.
 */
using System;

namespace ModelSetupHistory.V1_0R35.Setup.Layout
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

            // The static object.Equals treats two null configurations as equal and otherwise
            // defers to GroupCScanConfiguration's Equals override.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null configuration contributes 0, so group 3 with none hashes to 3 * 397 =
                // 1191.
                return (GroupId * 397) ^ (GroupCScanConfiguration != null ? GroupCScanConfiguration.GetHashCode() : 0);
            }
        }
    }
}
