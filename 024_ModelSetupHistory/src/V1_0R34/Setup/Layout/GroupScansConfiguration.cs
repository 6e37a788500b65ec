/*
 * Holds a group's C-scan choice, a gate ID and a thickness flag, keyed by group ID, with value
 * equality and a hash for both types. The outer Equals compares the group ID and delegates the
 * rest to the inner type's Equals.
 */
namespace ModelSetupHistory.V1_0R34.Setup.Layout
{
    public class GroupCScanConfiguration
    {
        public int GateId;
        public bool IsThickness;

        #region IEquatable Interface
        public bool Equals(GroupCScanConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                return GateId.Equals(other.GateId) &&
                       IsThickness.Equals(other.IsThickness);
            }
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // Example: GateId 2 with IsThickness true gives 2 * 397 = 794, then 794 XOR 1 = 795;
            // unchecked lets large gate IDs wrap instead of throwing.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
        #endregion
    }

    public class GroupScansConfiguration
    {
        public int GroupId;
        public GroupCScanConfiguration GroupCScanConfiguration;

        #region Object

        public bool Equals(GroupScansConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // object.Equals makes two null C-scan configurations equal and a single null
                // unequal.
                return GroupId.Equals(other.GroupId) &&
                       object.Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
            }
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Only GroupId is hashed; equal instances share it, so the hash stays consistent with
            // Equals.
            return GroupId.GetHashCode();
        }
        #endregion
    }
}
