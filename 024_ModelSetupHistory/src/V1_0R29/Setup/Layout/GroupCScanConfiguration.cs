/*
 * Pairs a gate ID with a thickness flag and compares instances by both values. Equals(object) uses
 * an as-cast, so null or an unrelated type yields false, and the hash mixes the gate ID, times
 * 397, with the flag's hash.
 */
using System;

namespace ModelSetupHistory.V1_0R29.Setup.Layout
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
            unchecked
            {
                return (GateId * 397) ^ IsThickness.GetHashCode();
            }
        }
    }
}
