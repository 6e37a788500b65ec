/*
 * Pairs a gate ID with a thickness flag for one group's C-scan and compares them by value. Two
 * instances are equal when both fields match. The hash is the GateId hash times 397, XORed with
 * the flag's hash.
 */
using System;

namespace ModelSetupHistory.V1_0R25.Setup.Layout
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
            if (this == other)
            {
                return true;
            }
            return GateId.Equals(other.GateId) && IsThickness.Equals(other.IsThickness);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GroupCScanConfiguration);
        }

        public override int GetHashCode()
        {
            return unchecked((GateId.GetHashCode() * 397) ^ IsThickness.GetHashCode());
        }
    }
}
