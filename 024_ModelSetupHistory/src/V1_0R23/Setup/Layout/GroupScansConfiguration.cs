/*
 * Ties a group ID to an optional C-scan configuration. Two instances are equal when both match.
 */
using System;

namespace ModelSetupHistory.V1_0R23.Setup.Layout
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

            // object.Equals counts two null C-scan configurations as equal and otherwise uses
            // GroupCScanConfiguration's Equals override.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Hashing only the group ID still gives equal objects equal hashes, because equality
            // requires equal group IDs.
            return GroupId.GetHashCode();
        }
    }
}
