/*
 * Holds which C-scan measures (thickness, position, amplitude) a source uses and the optional gate
 * it reads from. Equality compares those four fields, and Clone copies them; since all four are
 * value types, the copy shares nothing with the original.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        #region Equality

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base-class instance through this overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((CScanSourceSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in with multiply-by-397 then XOR. For example, IsThickness
                // true, the other flags false and Gate null give 1, then 397, 157609 and 62570773,
                // since false and a null Gate hash to 0.
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode*397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode*397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode*397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        #region Clone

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

        #endregion
    }
}
