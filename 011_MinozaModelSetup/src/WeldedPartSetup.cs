/*
 * Wraps a weld setup and delegates equality, the hash and Clone to it.
 */
using System;

namespace Minoza.Model.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        /// <summary>
        /// Starts as a fresh instance because Clone calls Weld.Clone directly and would throw on
        /// null; Equals and the hash accept null.
        /// </summary>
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

            // The static object.Equals makes two null welds equal and a single null unequal before
            // it calls the weld's own Equals.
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
            return Weld != null ? Weld.GetHashCode() : 0;
        }

        public WeldedPartSetup Clone()
        {
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
