/*
 * Describes a thickness alarm condition between a first gate event and an optional second gate
 * event, with a limit and a limit type. It defines exact value equality and a hash code built from
 * all six fields.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.Alarm
{
    public class ThicknessConditionSetup : IEquatable<ThicknessConditionSetup>
    {
        public uint FirstGateID;
        public GateEventType FirstEventType;
        /// <summary>
        /// Nullable together with SecondEventType; the lifted == treats two nulls as equal and a
        /// null as unequal to any value.
        /// </summary>
        public uint? SecondGateID;
        public GateEventType? SecondEventType;
        public double Limit;
        public AlarmThicknessLimitType LimitType;

        public bool Equals(ThicknessConditionSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return FirstGateID == other.FirstGateID
                   && FirstEventType == other.FirstEventType
                   && SecondGateID == other.SecondGateID
                   && SecondEventType == other.SecondEventType
                   && Limit.Equals(other.Limit)
                   && LimitType == other.LimitType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ThicknessConditionSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int) FirstGateID;
                hashCode = (hashCode * 397) ^ (int) FirstEventType;
                // GetHashCode on an empty nullable returns 0, so a missing second gate adds
                // nothing at this step beyond the multiply.
                hashCode = (hashCode * 397) ^ SecondGateID.GetHashCode();
                hashCode = (hashCode * 397) ^ SecondEventType.GetHashCode();
                hashCode = (hashCode * 397) ^ Limit.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) LimitType;
                return hashCode;
            }
        }
    }
}
