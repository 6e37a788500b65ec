#region

using System;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R34.Setup.Alarm
{
    /// <summary>
    ///     Defines a thickness condition
    /// </summary>
    public class ThicknessConditionSetup : IEquatable<ThicknessConditionSetup>
    {
        #region Public Fields

        /// <summary>
        ///     Gate Identifier associated with the first event
        /// </summary>
        public uint FirstGateID;

        /// <summary>
        ///     First Event Type (Gate Flank)
        /// </summary>
        public GateEventType FirstEventType;

        /// <summary>
        ///     Gate Identifier associated with the second event
        /// </summary>
        public uint? SecondGateID;

        /// <summary>
        ///     Second Event Type (Gate Flank).
        /// </summary>
        public GateEventType? SecondEventType;

        /// <summary>
        ///     Thickness Limit value
        /// </summary>
        public double Limit;

        /// <summary>
        ///     Limit Type
        /// </summary>
        public AlarmThicknessLimitType LimitType;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Returns the hash code
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            var hash = (int)FirstGateID;
            hash = (hash * 397) ^ (int)FirstEventType;
            // A null SecondGateID or SecondEventType hashes as 0, so a single-event condition
            // still gets a stable hash.
            hash = (hash * 397) ^ SecondGateID.GetHashCode();
            hash = (hash * 397) ^ SecondEventType.GetHashCode();
            // Limit is compared exactly with double.Equals, not within a tolerance, so hashing its
            // value keeps equal conditions on equal hashes.
            hash = (hash * 397) ^ Limit.GetHashCode();
            hash = (hash * 397) ^ (int)LimitType;
            return hash;
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        /// <summary>
        ///     Returns true if both Setup are equal
        /// </summary>
        /// <param name="other">the setup to compare</param>
        public bool Equals(ThicknessConditionSetup other)
        {
            if (other == null)
                return false;

            // Nullable fields match when both are null and fail when only one is, so a one-event
            // condition never equals a two-event one. Limit uses exact equality, under which NaN
            // equals NaN.
            return ReferenceEquals(this, other) ||
                   (FirstGateID == other.FirstGateID
                    && FirstEventType == other.FirstEventType
                    && SecondGateID == other.SecondGateID
                    && SecondEventType == other.SecondEventType
                    && Limit.Equals(other.Limit)
                    && LimitType == other.LimitType);
        }

        /// <summary>
        ///     Returns true if both objects are equals
        /// </summary>
        /// <param name="obj">The object to compare</param>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps equality symmetric between base and derived instances.
            if (obj.GetType() != GetType()) return false;

            return Equals((ThicknessConditionSetup)obj);
        }

        #endregion
    }
}
