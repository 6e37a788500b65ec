/*
 * Describes one C-scan source: which of thickness, position and amplitude it uses, plus an
 * optional gate. Equals, GetHashCode and Clone all work on these four fields.
 */
using ModelSetupHistory.V1_0R20.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R20.Setup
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

            // Gate is a nullable GateID, so two unset gates are equal and an unset gate never
            // equals a set one.
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Rejects any other runtime type, even a subclass.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate hashes to 0, because GetHashCode on an empty Nullable returns zero.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// A shallow copy is complete here because every field is a value type.
        /// </summary>
        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup()
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
    }
}
