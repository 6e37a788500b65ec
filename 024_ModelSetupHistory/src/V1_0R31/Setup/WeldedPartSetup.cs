/*
 * Wraps a single weld setup for a welded part and hands equality, hashing and cloning to it.
 */
using System;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {

        /// <summary>
        /// Weld properties
        /// </summary>
        public WeldSetup Weld = new WeldSetup();

        /// <inheritdoc />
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

            // The static object.Equals accepts a null Weld on either side. Otherwise it calls
            // WeldSetup's overridden Equals(object).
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((WeldedPartSetup)obj);
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null Weld hashes to 0 instead of throwing.
            if (Weld == null)
            {
                return 0;
            }

            return Weld.GetHashCode();
        }

        /// <summary>
        /// Weld is cloned without a null check, so a null Weld makes Clone throw
        /// NullReferenceException.
        /// </summary>
        public WeldedPartSetup Clone()
        {
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
