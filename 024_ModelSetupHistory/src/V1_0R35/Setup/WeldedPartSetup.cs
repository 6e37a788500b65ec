/*
 * Wraps a single weld setup, which starts as a fresh WeldSetup, and gives the part value equality,
 * a hash and a deep copy through that weld.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

        #region IEquatable<WeldedPartSetup> Methods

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

            // The static object.Equals treats two null welds as equal and otherwise defers to
            // WeldSetup's Equals override.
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
            return Weld == null ? 0 : Weld.GetHashCode();
        }

        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here, because Clone is called on it without a null check.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }

        #endregion
    }
}
