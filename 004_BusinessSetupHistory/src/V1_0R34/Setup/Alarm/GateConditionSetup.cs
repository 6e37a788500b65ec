#region

using System;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R34.Setup.Alarm
{
    /// <summary>
    ///     Defines a gate amplitude condition
    /// </summary>
    public class GateConditionSetup : IEquatable<GateConditionSetup>
    {
        #region Public Fields

        /// <summary>
        ///     Gate Identifier
        /// </summary>
        public uint GateID;

        /// <summary>
        ///     Alarm Limit Type
        /// </summary>
        public AlarmAmplitudeLimitType LimitType;

        /// <summary>
        ///     Signal State
        /// </summary>
        public AlarmGateSignalState SignalState;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Returns the hash code
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            var hash = (int)GateID;
            // Each step multiplies by 397 before mixing in the next field, so field order matters.
            // For example, gate 1 with state 2 gives 397 ^ 2 = 399, while gate 2 with state 1
            // gives 794 ^ 1 = 795. The hash uses exactly the fields Equals compares, so equal
            // conditions always hash alike.
            hash = (hash * 397) ^ (int)SignalState;
            hash = (hash * 397) ^ (int)LimitType;
            return hash;
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        /// <summary>
        ///     Return true if the both objects are equals
        /// </summary>
        /// <param name="obj">The object to compare</param>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps a derived instance from equalling a base one, so equality
            // stays symmetric.
            if (obj.GetType() != GetType()) return false;

            return Equals((GateConditionSetup)obj);
        }

        /// <summary>
        ///     Return true if the both objects are equals
        /// </summary>
        /// <param name="other">The object to compare</param>
        public bool Equals(GateConditionSetup other)
        {
            if (other == null)
                return false;

            // All three fields must match exactly. None of them is floating point, so no tolerance
            // applies.
            return ReferenceEquals(this, other) ||
                   (GateID == other.GateID
                    && SignalState == other.SignalState
                    && LimitType == other.LimitType);
        }

        #endregion
    }
}
