/*
 * Links a group ID to its C-scan configuration and compares them by value. Equality checks the ID,
 * then the nested configuration through object.Equals, so two null configurations match and a null
 * never equals a set one. A null configuration adds 0 to the hash.
 */
using System;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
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
            if (this == other)
            {
                return true;
            }
            return GroupId.Equals(other.GroupId) && object.Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (GroupId * 397) ^ (GroupCScanConfiguration != null ? GroupCScanConfiguration.GetHashCode() : 0);
            }
        }
    }
}
