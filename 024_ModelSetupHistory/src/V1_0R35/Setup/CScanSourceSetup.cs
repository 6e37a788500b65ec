/*
 * Records which C-scan values are selected (the thickness, position and amplitude flags) and an
 * optional gate. It gives them value equality, a hash and a copy, and Equals and GetHashCode cover
 * the same four fields.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R35.Setup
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Gate is nullable, so two null gates are equal and a null gate never equals one with
            // a value.
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check means an instance of a derived type never equals a base instance
            // here.
            if (obj.GetType() != GetType()) return false;
            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate contributes 0; each step multiplies by 397 and XORs in the next
                // field.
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
