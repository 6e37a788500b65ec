/*
 * Wraps a single WeldSetup and delegates equality, hashing and cloning to it. Weld starts as a new
 * WeldSetup, but it can be set to null.
 */
using System;

namespace ModelSetupHistory.V1_0R30.Setup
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

            // The static object.Equals treats two null welds as equal; otherwise it calls
            // WeldSetup's Equals(object), which applies the exact-type check.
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
            if (Weld == null)
            {
                // A null weld hashes to 0, which agrees with Equals treating two null welds as
                // equal.
                return 0;
            }

            return Weld.GetHashCode();
        }

        public WeldedPartSetup Clone()
        {
            // Weld.Clone() makes the copy independent of the original weld. If Weld is null, this
            // throws NullReferenceException.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }


        public WeldSetup Weld = new WeldSetup();
    }
}
