/*
 * Holds one alarm condition as three optional values and gives it value equality, a matching hash
 * and a copy. Equals(object) admits only objects of exactly this runtime type and then defers to
 * the typed Equals, which compares the three nullable fields, so two unset fields match each
 * other.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GateID == other.GateID
                   && IsSignaled == other.IsSignaled
                   && ThicknessLimitType == other.ThicknessLimitType;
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
                // An unset nullable hashes to 0. Example: GateID 2, IsSignaled true, no
                // ThicknessLimitType gives (2*397 ^ 1)*397 ^ 0 = 795*397 = 315615.
                return ((GateID.GetHashCode() * 397)
                        ^ IsSignaled.GetHashCode()) * 397
                       ^ ThicknessLimitType.GetHashCode();
            }
        }

        /// <summary>
        /// All fields are nullable value types, so this field copy is a full copy.
        /// </summary>
        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup { GateID = GateID, IsSignaled = IsSignaled, ThicknessLimitType = ThicknessLimitType };
        }
    }
}
