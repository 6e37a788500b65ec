/*
 * Holds a gate number and a thickness flag and compares them by value, with a hash built from both
 * fields so that equal instances hash alike.
 */
namespace ModelSetupHistory.V1_0R36.Setup.Layout
{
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
            return GateId.Equals(other.GateId)
                   && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // Example: GateId 2 with IsThickness true gives 2 * 397 = 794, then 794 ^ 1 = 795;
            // unchecked lets a large GateId wrap instead of throwing in a checked build.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }
}
