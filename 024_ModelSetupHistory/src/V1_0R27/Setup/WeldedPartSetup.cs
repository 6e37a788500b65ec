/*
 * Wraps a single weld setup, which starts as a new WeldSetup, and gets value equality, hashing and
 * cloning by delegating to it.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    using System;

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

            // The static object.Equals treats two null welds as equal before it calls WeldSetup's
            // Equals.
            return Equals(this.Weld, other.Weld);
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            return this.Weld == null ? 0 : this.Weld.GetHashCode();
        }

        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here, since its Clone is called directly.
            return new WeldedPartSetup
            {
                Weld = this.Weld.Clone()
            };
        }
    }
}
