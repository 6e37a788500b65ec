/*
 * Describes one C-scan data source as three flags plus an optional gate, with exact field-by-field
 * equality, a matching hash and a Clone that copies all four values.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        /// <summary>
        /// Null means no gate; two nulls compare equal in Equals.
        /// </summary>
        public GateID? Gate;

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type test keeps an instance of a derived type from equalling a base
            // instance through this overload.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate contributes 0, since Nullable<T>.GetHashCode returns 0 when there is
                // no value.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        public CScanSourceSetup Clone() => new CScanSourceSetup
        {
            IsThickness = this.IsThickness,
            IsPosition = this.IsPosition,
            IsAmplitude = this.IsAmplitude,
            Gate = this.Gate
        };
    }
}
