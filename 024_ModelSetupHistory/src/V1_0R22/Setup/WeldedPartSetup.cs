/*
 * Wraps one WeldSetup and hands equality, hashing and copying to it, so two part setups compare
 * equal exactly when their Weld values do, including when both are null.
 */
using System;

namespace ModelSetupHistory.V1_0R22.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals treats two null Welds as equal, treats one null as unequal,
            // and otherwise calls Weld's Equals.
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            // A null Weld hashes to 0, matching the null-equals-null case in Equals.
            if (Weld == null)
            {
                return 0;
            }

            return Weld.GetHashCode();
        }

        public WeldedPartSetup Clone()
        {
            // Copies Weld deeply through WeldSetup.Clone, which needs Weld to be non-null at this
            // point.
            return new WeldedPartSetup
                   {
                       Weld = Weld.Clone(),
                   };
        }

        /// <summary>
        /// Starts as a fresh WeldSetup with both flags false and no template.
        /// </summary>
        public WeldSetup Weld = new WeldSetup
                                {
                                };
    }
}
