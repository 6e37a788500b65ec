/*
 * Holds three C-scan source flags and an optional gate, with value equality over all four fields,
 * a hash built from the same fields and a copy. The object overload adds an exact type check
 * before delegating to the typed Equals.
 */
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class CScanSourceSetup : System.IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        #region IEquatable Interface

        public bool Equals(CScanSourceSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else if (IsThickness == other.IsThickness &&
                     IsPosition == other.IsPosition &&
                     IsAmplitude == other.IsAmplitude &&
                     Gate == other.Gate)
            {
                // Gate is nullable, so two null gates match while a null gate and a set gate do
                // not.
                return true;
            }
            else
            {
                return false;
            }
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

            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance through this overload.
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
                // Example: IsThickness true, the other flags false and Gate null gives 1, then
                // 397, then 157609, then 62570773, because false and a null Gate both hash to 0.
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }
        #endregion

        #region ObjectClone

        public CScanSourceSetup Clone()
        {
            // Copies all four fields, so the clone equals its source.
            return new CScanSourceSetup()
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
