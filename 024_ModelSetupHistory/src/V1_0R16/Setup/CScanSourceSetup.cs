/*
 * Describes one CScan data source as three kind flags plus an optional gate, with value equality,
 * a hash and a copy. Equals(Object) accepts only the exact runtime type and defers to the typed
 * Equals, which compares all four fields; a null Gate matches only another null Gate.
 */
using System;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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

            return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(Object obj)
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
                // Bool hashes are 1 or 0 and a null Gate hashes to 0, so with only IsThickness
                // true and no gate the result is 1 * 397 * 397 * 397 = 62570773.
                var result = IsThickness.GetHashCode();
                result = (result * 397) ^ IsPosition.GetHashCode();
                result = (result * 397) ^ IsAmplitude.GetHashCode();
                return (result * 397) ^ Gate.GetHashCode();
            }
        }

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
