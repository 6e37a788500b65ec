/*
 * Holds one group's C-scan choice of gate and thickness flag, with value equality on both fields.
 */
using System;

namespace ModelSetupHistory.V1_0R31.Setup.Layout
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

            // The two objects are equal if they are the same instance or if both GateId and
            // IsThickness match.
            return ReferenceEquals(this, other) || GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            // For example, GateId 2 with IsThickness true gives (2*397)^1 = 795.
            return unchecked((GateId * 397) ^ IsThickness.GetHashCode());
        }
    }
}
