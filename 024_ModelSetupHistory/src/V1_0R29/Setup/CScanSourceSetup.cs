/*
 * Holds one CScan source choice, made of three flags and an optional gate, with value equality, a
 * hash and a copy. Equals(object) requires the exact type before it passes to the typed Equals.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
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

            // Gate is a nullable GateID: two nulls are equal, but a null and a value are not.
            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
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

            return Equals((CScanSourceSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode*397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode*397) ^ IsAmplitude.GetHashCode();
                // A null Gate hashes to 0, so it still mixes in without throwing.
                hashCode = (hashCode*397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Every field is a bool or a nullable value and copies by value.
        /// </summary>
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

        /// <summary>
        /// The three flags and Gate are independent, and nothing here stops several flags from
        /// being true at once.
        /// </summary>
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;
    }
}
