/*
 * Wraps one weld description and delegates equality, hashing and copying to it.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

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
            // object.Equals passes when both welds are null and fails when only one is.
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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
            // A null weld hashes to 0, which matches the case where two null welds are equal.
            return Weld?.GetHashCode() ?? 0;
        }

        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here, since Clone is called on it directly.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
