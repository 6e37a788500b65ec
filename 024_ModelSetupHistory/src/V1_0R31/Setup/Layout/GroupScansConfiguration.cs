/*
 * Ties a group ID to that group's C-scan configuration, with value equality.
 */
using System;

namespace ModelSetupHistory.V1_0R31.Setup.Layout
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

            // The static object.Equals accepts a null configuration on either side. Otherwise it
            // calls GroupCScanConfiguration's overridden Equals(object).
            return ReferenceEquals(this, other) || GroupId.Equals(other.GroupId) &&
                Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Only GroupId feeds the hash. This stays consistent with Equals because equal objects
            // always share GroupId.
            return GroupId.GetHashCode();
        }
    }
}
