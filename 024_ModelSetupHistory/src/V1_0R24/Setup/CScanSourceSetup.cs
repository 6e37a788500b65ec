/*
 * Holds three reading flags and an optional gate as one serializable value. Equals, GetHashCode
 * and Clone all work over the same four fields, so a clone compares equal to its source and gets
 * the same hash.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        #region Fields

        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        /// <summary>
        /// Null means no gate is set; the lifted == in Equals treats two nulls as equal, and a null
        /// Nullable hashes to 0.
        /// </summary>
        public GateID? Gate;

        #endregion Fields

        #region Methods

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
            return (IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact runtime type check keeps an instance of a derived type from equaling a
            // base instance.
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
                // Each step multiplies the running hash by 397 and xors in the next field,
                // wrapping on overflow; flags true then false give 1, then 1 * 397 ^ 0 = 397.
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

        #endregion Methods
    }
}
