/*
 * Holds a thickness alarm condition between a first gate event and an optional second one,
 * measured against a limit, and gives it value equality over all six fields with a matching hash.
 * Nullable fields compare equal when both are null and unequal when only one is. The limit is
 * compared exactly, not within a tolerance.
 */
using System;
using BusinessSetupHistory.V1_0R17.Setup.Enums;

namespace BusinessSetupHistory.V1_0R17.Setup.Alarm
{
    public class ThicknessConditionSetup : IEquatable<ThicknessConditionSetup>
    {
        public uint FirstGateID;
        public GateEventType FirstEventType;
        public uint? SecondGateID;
        public GateEventType? SecondEventType;
        public double Limit;
        public AlarmThicknessLimitType LimitType;

        public bool Equals(ThicknessConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // double.Equals is exact and, unlike ==, counts NaN as equal to NaN, which keeps this
            // comparison consistent with Limit.GetHashCode.
            return FirstGateID == other.FirstGateID &&
                   FirstEventType == other.FirstEventType &&
                   SecondGateID == other.SecondGateID &&
                   SecondEventType == other.SecondEventType &&
                   Limit.Equals(other.Limit) &&
                   LimitType == other.LimitType;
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

            return Equals((ThicknessConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)FirstGateID;
                hashCode = (hashCode * 397) ^ (int)FirstEventType;
                // A null SecondGateID or SecondEventType hashes as 0, so two conditions without a
                // second gate still mix in identical values.
                hashCode = (hashCode * 397) ^ SecondGateID.GetHashCode();
                hashCode = (hashCode * 397) ^ SecondEventType.GetHashCode();
                hashCode = (hashCode * 397) ^ Limit.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)LimitType;
                return hashCode;
            }
        }
    }
}
