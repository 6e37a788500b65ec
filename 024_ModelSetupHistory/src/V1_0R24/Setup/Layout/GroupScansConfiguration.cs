/*
 * Value equality for a group's scan settings. GroupScansConfiguration pairs a group id with an
 * optional GroupCScanConfiguration and compares that nested part through its own Equals override.
 * Hash codes come from the ids, so instances can serve as dictionary or set keys.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout
{
    public class GroupCScanConfiguration
    {
        public int GateId;
        public bool IsThickness;

        public bool Equals(GroupCScanConfiguration other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // Booleans hash to 1 or 0, so GateId 2 with IsThickness true gives 2*397 ^ 1 = 795.
            // Unchecked lets large gate ids wrap instead of throwing.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }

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

            // Static Equals counts two null nested configurations as equal and otherwise calls
            // GroupCScanConfiguration's override.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        public override int GetHashCode()
        {
            // Only GroupId is hashed, which equal instances always share.
            return GroupId.GetHashCode();
        }
    }
}
