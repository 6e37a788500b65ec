/*
 * Records which quantities a C-scan source applies (thickness, position, amplitude) and which gate
 * supplies the position. Equality and the hash read the same four fields, so equal instances hash
 * alike, and Clone copies each field into a new instance.
 */
using System;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the CScan setup.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        /// <summary>Indicates if the thickness is applied.</summary>
        public bool IsThickness;

        /// <summary>Indicates if the position is applied.</summary>
        public bool IsPosition;

        /// <summary>Indicates if the amplitude is applied.</summary>
        public bool IsAmplitude;

        /// <summary>Indicates the gate responsible for the position.</summary>
        public GateID? Gate;

        #region Equality members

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

            // Gate uses lifted ==, so an unset gate equals only another unset gate.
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

            // Exact type match is required, so a derived instance never equals a base one.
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
                // The hash starts from IsThickness, which gives 1 or 0, then multiplies by 397 and
                // XORs in each next field. With all flags true and Gate null: 1 → 397^1 = 396 →
                // 157212^1 = 157213 → 62413561^0 = 62413561. A null nullable hashes to 0.
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Field-by-field copy into a new instance.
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
        #endregion
    }
}
