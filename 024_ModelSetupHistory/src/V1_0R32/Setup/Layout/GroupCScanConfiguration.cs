/*
 * Holds the gate and thickness choice for a group's C-scan, with value equality over both fields,
 * so two instances built separately compare and hash alike when GateId and IsThickness match.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout
{
    public class GroupCScanConfiguration
    {
        public int GateId;
        public bool IsThickness;

        public bool Equals(GroupCScanConfiguration other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // True hashes to 1 and false to 0, so GateId 2 with IsThickness true gives 794 ^ 1 =
            // 795; unchecked lets large GateId values wrap instead of throwing.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }
}
