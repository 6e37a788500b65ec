/*
 * Pairs a group number with an optional C-scan gate setting and compares the two by value.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup.Layout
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
            // The static object.Equals treats two null C-scan settings as equal and one null as
            // unequal, and only otherwise calls GroupCScanConfiguration.Equals.
            return GroupId.Equals(other.GroupId)
                   && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Only GroupId feeds the hash, which stays consistent with Equals because equal
            // instances always share it.
            return GroupId.GetHashCode();
        }
    }
}
