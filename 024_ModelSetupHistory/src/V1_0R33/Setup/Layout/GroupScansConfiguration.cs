/*
 * Pairs a group with its C-scan configuration. Equality needs the same GroupId and an equal
 * GroupCScanConfiguration, while the hash uses GroupId alone, so equal instances still hash alike.
 */
using System;

namespace ModelSetupHistory.V1_0R33.Setup.Layout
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

            // Static object.Equals counts two null configurations as equal and otherwise calls the
            // GroupCScanConfiguration override, which forwards to its typed Equals.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }
    }
}
