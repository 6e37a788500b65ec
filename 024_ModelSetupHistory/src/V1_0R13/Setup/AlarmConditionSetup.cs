/*
 * Holds one alarm condition as three nullable values and gives it value semantics. Two instances
 * are equal when all three fields match, the hash mixes the same three fields so equal instances
 * hash alike, and Clone copies each field into a new instance.
 */
using System;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public ThicknessLimitType?  ThicknessLimitType;

        #region Equality members

        /// <summary/>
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

            // Lifted == on nullable fields: null matches only null, so an unset GateID differs
            // from a GateID of 0.
            return GateID == other.GateID &&
                   IsSignaled == other.IsSignaled &&
                   ThicknessLimitType == other.ThicknessLimitType;
        }
        /// <summary/>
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

            // The exact type check stops an instance of a derived class from comparing equal to a
            // base instance, which keeps Equals symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup)obj);
        }
        /// <summary/>
        public override int GetHashCode()
        {
            /* 397 is a prime number; it's a popular constant for hashcode calculation */
            return (GateID.GetHashCode() * 397 ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
        }

        #endregion
        /// <summary>
        /// Field-by-field copy into a new object.
        /// </summary>
        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }
    }
}
