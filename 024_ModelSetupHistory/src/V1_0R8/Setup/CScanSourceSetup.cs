/*
 * Describes one C-scan data source: three flags that choose thickness, position or amplitude, and
 * an optional gate. Equality, hashing and cloning all cover these four fields, and Equals(object)
 * requires an exact type match before it hands over to the typed overload.
 */
using System;
using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

            // Gate is nullable, so two sources with no gate match, while a null gate never equals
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

            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = IsThickness.GetHashCode();

                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A missing Gate adds 0, which is the hash of an empty nullable.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();

                return hashCode;
            }
        }

        public CScanSourceSetup Clone()
        {
            // GateID? can only wrap a value type, so every field here is a value and the copy
            // shares nothing with the original.
            var cScanSource = new CScanSourceSetup();
            cScanSource.IsThickness = IsThickness;
            cScanSource.IsPosition = IsPosition;
            cScanSource.IsAmplitude = IsAmplitude;
            cScanSource.Gate = Gate;

            return cScanSource;
        }
    }
}
