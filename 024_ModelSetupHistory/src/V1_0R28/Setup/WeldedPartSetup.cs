/*
 * Wraps a single WeldSetup, created by default, and passes equality, hashing and cloning on to it.
 */
using System;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld { get; set; } = new WeldSetup();

        /// <inheritdoc />
        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The static object.Equals treats two null welds as equal and otherwise uses
            // WeldSetup's own Equals(object).
            return Equals(Weld, other.Weld);
        }

        /// <inheritdoc />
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

            // Runtime types must match exactly, so a derived instance never equals a
            // WeldedPartSetup.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WeldedPartSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null weld hashes to 0, matching the case where two null welds compare equal.
            return Weld?.GetHashCode() ?? 0;
        }

        /// <summary>
        ///     Clone the <see cref="WeldedPartSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here, or Clone throws.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
