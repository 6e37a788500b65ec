/*
 * Selects a C-scan data source by three flags and an optional gate. It provides value equality
 * over all four values, a hash combining them, and a copy. Every field is a value type, so a copy
 * shares nothing with its source.
 */
using System;

using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup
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

            // Requiring the exact runtime type means a derived instance never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            // An unset Gate contributes 0, and false hashes as 0, so all flags false with no gate
            // gives a hash of 0.
            return (((IsThickness.GetHashCode() * 397) ^ IsPosition.GetHashCode()) * 397 ^ IsAmplitude.GetHashCode()) * 397 ^ Gate.GetHashCode();
        }

        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup
                   {
                       IsThickness = IsThickness,
                       IsPosition = IsPosition,
                       IsAmplitude = IsAmplitude,
                       Gate = Gate,
                   };
        }
    }
}
