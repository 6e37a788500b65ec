/*
 * Pairs a gate id with a thickness flag, compares both fields for equality and builds the hash
 * from the same two fields.
 */
using System;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class GroupCScanConfiguration
    {
        public int GateId { get; set; }

        public bool IsThickness { get; set; } = false;

        /// <inheritdoc />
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

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as GroupCScanConfiguration);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Example: GateId 5 with IsThickness true gives 1985 ^ 1 = 1984; unchecked lets
                // large ids wrap instead of throwing, even in a checked build.
                return (GateId * 397) ^ IsThickness.GetHashCode();
            }
        }
    }
}
