/*
 * Stores one group's C-scan gate and thickness choice, with value equality and a matching hash
 * over both fields.
 */
using System;

namespace ModelSetupHistory.V1_0R22.Setup.Layout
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

            // Value equality on gate and thickness flag. Equals(object) routes here, so null or
            // other types give false.
            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // GateId is scaled by 397 before the XOR, so GateId 2 with true gives 794 ^ 1 = 795.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }
}
