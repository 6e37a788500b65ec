/*
 * Describes a C-scan source as three independent flags for thickness, position and amplitude plus
 * an optional gate, with value equality, a matching hash and a copy.
 */
using System;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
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

            // Gate compares as a nullable: two nulls are equal, a null and a value are not.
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
                // Combines fields as hash * 397 ^ next; with thickness on, position off, amplitude
                // on and no gate the steps give 1, 397, 157608 and 62570376.
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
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
