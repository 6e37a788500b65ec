/*
 * Describes one C-scan data source as three booleans plus an optional gate, with value equality, a
 * matching hash and a copy. Equals and GetHashCode read the same four fields, and GroupSetup
 * compares lists of these in order.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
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

            // Gate is a nullable GateID: two unset gates are equal, and an unset gate never equals
            // a set one.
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode*397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode*397) ^ IsAmplitude.GetHashCode();
                // An unset Gate hashes as 0.
                hashCode = (hashCode*397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Gate is a Nullable struct, so the copy holds its own value rather than a shared
        /// reference.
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
