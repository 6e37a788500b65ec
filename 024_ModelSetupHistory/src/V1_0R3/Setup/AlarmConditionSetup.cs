/*
 * Holds one alarm condition as three nullable values (a gate ID, a signaled flag and a thickness
 * limit type), and gives it value equality, a matching hash and a copy. Equals compares the three
 * fields with lifted nullable equality, so two nulls match and a null never matches a value.
 * GetHashCode mixes the same three fields, and Clone copies them into a new instance.
 */
using System;
using ModelSetupHistory.V1_0R3.Setup.Enums;

namespace ModelSetupHistory.V1_0R3.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;

        public bool? IsSignaled;

        public ThicknessLimitType? ThicknessLimitType;
        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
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
                // A nullable with no value hashes to 0, so a condition with all three fields unset
                // hashes to (0*397 ^ 0)*397 ^ 0 = 0.
                return (((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397) ^
                       ThicknessLimitType.GetHashCode();
            }
        }

        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
               GateID =  GateID, IsSignaled = IsSignaled, ThicknessLimitType = ThicknessLimitType
            };
        }
    }
}
