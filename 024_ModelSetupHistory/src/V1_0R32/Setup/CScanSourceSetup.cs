/*
 * Records which values a C-scan source carries and which gate it reads from, with value equality
 * over those four fields. The typed Equals compares them directly, while Equals(object) first
 * requires the exact same runtime type. GetHashCode folds in the same fields, so equal instances
 * hash alike.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public Enums.GateID? Gate;

        #region Equals
        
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

            // Gate is nullable, so two unset gates compare equal and an unset gate never equals a
            // set one.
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

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field, and a null Gate contributes 0.
        /// With all three flags true and no gate: 1, then 397 ^ 1 = 396, then 157212 ^ 1 = 157213,
        /// then 62413561 ^ 0 = 62413561.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = IsThickness.GetHashCode();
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

        #endregion
    }
}
