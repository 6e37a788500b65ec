/*
 * Holds three flags and an optional gate, with value equality over all four members, a hash built
 * from the same members, and a copy.
 */
using System;
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;

        public bool IsPosition;

        public bool IsAmplitude;

        public GateID? Gate;

        #region IEquatable implementation

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Gate is nullable, so == is the lifted comparison: two unset gates match, and an
            // unset gate never matches a set one.
            if (IsThickness == other.IsThickness &&
                IsPosition == other.IsPosition && 
                IsAmplitude == other.IsAmplitude &&
                Gate == other.Gate)
            {
                return true;
            }
            
            return false;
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

            // The exact-type check means an instance of a derived type never equals a base
            // instance, even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next member's hash. An unset Gate
                // contributes 0, which is what Nullable returns when it has no value.
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
    }
}
