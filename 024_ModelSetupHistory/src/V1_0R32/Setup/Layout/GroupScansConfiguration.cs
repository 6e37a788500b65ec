/*
 * Pairs a group ID with that group's C-scan settings; two instances are equal when both the ID and
 * the nested GroupCScanConfiguration match.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout
{
    public class GroupScansConfiguration
    {
        public int GroupId;
        public GroupCScanConfiguration GroupCScanConfiguration;

        public bool Equals(GroupScansConfiguration other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals call returns true when both nested settings are null and
            // false when only one is. Otherwise it defers to GroupCScanConfiguration's field
            // comparison.
            return GroupId.Equals(other.GroupId)
                   && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Hashing only GroupId stays consistent with Equals, because equal instances always
            // share GroupId; instances that differ only in C-scan settings simply share a hash.
            return GroupId.GetHashCode();
        }
    }
}
