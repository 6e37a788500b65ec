/*
 * Marks which measurements a C-scan source takes, thickness, position or amplitude, and from which
 * optional gate. Equality and the hash both use all four fields, Equals(object) insists on the
 * exact runtime type, and Clone copies the values.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public GateID? Gate;
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;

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

            return IsThickness == other.IsThickness
                   && IsPosition == other.IsPosition
                   && IsAmplitude == other.IsAmplitude
                   && Gate == other.Gate;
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
                // An absent Gate hashes to 0. Example: thickness only and no gate gives ((1*397 ^
                // 0)*397 ^ 0)*397 ^ 0 = 397*397*397 = 62570773.
                return (((IsThickness.GetHashCode() * 397) 
                        ^ IsPosition.GetHashCode()) * 397 
                        ^ IsAmplitude.GetHashCode()) * 397 
                        ^ Gate.GetHashCode();
            }
        }

        /// <summary>
        /// All fields are value types, so the copy shares nothing with the original.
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
    }
}
