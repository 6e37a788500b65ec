/*
 * Pairs a gate id with a thickness flag and gives the pair value equality over both fields.
 */
using System;

namespace ModelSetupHistory.V1_0R35.Setup.Layout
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

            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow even in a checked build. A bool hashes
            // to 1 or 0, so gate 2 with thickness true gives 794 ^ 1 = 795.
            return unchecked((GateId.GetHashCode() * 397) ^ IsThickness.GetHashCode());
        }
    }
}
