/*
 * Holds which C-scan sources are selected (thickness, position, amplitude) and an optional gate,
 * with value equality, hashing and copying; all fields are values, so Clone yields an independent
 * copy.
 */
using Minoza.Model.Setup.Enums;
using System;

namespace Minoza.Model.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        #region IEquatable<CScanSourceSetup> Members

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

            // Gate is nullable, so == is true when both are null and false when only one is.
            return IsThickness == other.IsThickness
                   && IsPosition == other.IsPosition
                   && IsAmplitude == other.IsAmplitude
                   && Gate == other.Gate;

        }

        #endregion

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
            // instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup) obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next hash, and a null Gate hashes to 0.
            // With only IsThickness true the value runs 1, 397, 157609, 62570773.
            unchecked
            {
                int hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode*397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode*397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode*397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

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
