/*
 * Records which C-scan source is selected, as three flags and an optional gate. Equals,
 * GetHashCode and Clone all work over the same four fields, so a clone compares equal to its
 * source and hashes the same.
 */
using System;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        #region Members

        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        #endregion Members

        #region Operators

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Gate is nullable, so two nulls compare equal, while null against any gate value
            // compares unequal.
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance through this overload.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field. true hashes to 1, false
                // to 0 and a null Gate to 0. Example: true, false, true and null give 1, then 397,
                // then 157608, then 62570376.
                int hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        #endregion Operators

        #region Methods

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

        #endregion Methods
    }
}
