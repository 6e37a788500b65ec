/*
 * Holds an alarm condition as three optional fields and gives it value equality: both Equals
 * overloads compare the same fields, GetHashCode mixes those three so equal setups hash alike, and
 * Clone copies them into a new instance.
 */
using System;

namespace Minoza.Model.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public Enums.ThicknessLimitType? ThicknessLimitType;
    
        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable comparison here treats two unset fields as equal, while an unset field
            // never equals a set one.
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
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

            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An unset nullable hashes to 0; multiplying by 397 before each XOR makes the
                // result depend on field order.
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup {GateID = GateID, IsSignaled = IsSignaled, ThicknessLimitType = ThicknessLimitType};
        }
    }
}
