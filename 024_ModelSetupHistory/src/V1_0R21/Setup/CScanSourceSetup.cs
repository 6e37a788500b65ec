/*
 * Holds which measurements (thickness, position, amplitude) a C-scan source takes and from which
 * gate, with value equality, a matching hash and a copy method. Equals(object) rejects null and
 * any object whose runtime type is not exactly this one, then hands off to the typed Equals, which
 * compares all four fields. Gate is a nullable enum, so two null gates match and a null gate never
 * matches a set one.
 */
using System;
using ModelSetupHistory.V1_0R21.Setup.Enums;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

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

            return IsThickness == other.IsThickness && IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude && Gate == other.Gate;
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

            // A subclass instance is never equal here, because the type test is exact rather than
            // an as-cast.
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
                int hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate hashes to 0. Example: IsThickness true, the rest false and Gate null
                // gives 1, then 397, then 157609, then 62570773.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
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
