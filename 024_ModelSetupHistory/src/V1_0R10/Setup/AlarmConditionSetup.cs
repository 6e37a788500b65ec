using System;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for automated alarm condition setup.
    /// </summary>
	public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
	{

        /// <summary>
        /// ID of the second gate of the gate pair to which this zone applies.
        /// Null for total BIS, GIS, and LIS zones.
        /// </summary>
        public uint? GateID;

        /// <summary>
        /// Flag indicating whether to check just the alarm state,
        /// or the alarm state and other measurement conditions.
        /// </summary>
        /// <remarks>
        /// A measurement that is currently alarming is not necessarily
        /// exceeding an alarm zone, and a measurement that exceeds alarm zone
        /// is not necessarily alarming.
        /// When null (Auto), the flag will be set to true if no measurement
        /// zone (BIS, LIS, and GIS only) is enabled or if the selected
        /// ThicknessLimitType is set to Growth or MetalTravel, and to false
        /// otherwise.
        /// </remarks>
        public bool? IsSignaled;

        /// <summary>
        /// Type of the thickness limit, for BIS, GIS, and LIS alarms,
        /// or the None value for all other alarms.
        /// </summary>
        public ThicknessLimitType? ThicknessLimitType;

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
        public bool Equals(AlarmConditionSetup other)
		{
			// A null argument never matches, so entries taken from lists that contain nulls can be
			// passed in directly.
			if (other == null)
			{
				return false;
			}

			// The same instance always matches, so the field comparison is skipped.
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Nullable fields use lifted equality: two nulls are equal and null never equals a
			// value, so an Auto (null) IsSignaled differs from an explicit true or false.
			return (GateID == other.GateID) &&
				   (IsSignaled == other.IsSignaled) &&
				   (ThicknessLimitType == other.ThicknessLimitType);
		}

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

			// The runtime types must be identical, so an instance of a derived class never equals
			// a base instance.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((AlarmConditionSetup)obj);
		}

        /// <summary>
        /// Computes the hash code for this setup.
        /// </summary>
		/// <remarks>
        /// You can use this function for inserting setups in a collection such as a hash table.
		/// </remarks>
        public override int GetHashCode()
		{
			// The multiply by 397 is left to wrap instead of throwing when the build checks
			// arithmetic overflow.
			unchecked
			{
				// A null nullable hashes to 0, so a field that is not set adds nothing before the
				// next multiply.
				var hashCode = GateID.GetHashCode();
				hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
				hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
				return hashCode;
			}
		}

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public AlarmConditionSetup Clone()
		{
			// All fields are value types or nullable value types, so a field-by-field copy already
			// gives a fully independent setup.
			return new AlarmConditionSetup
			{
				GateID = GateID,
				IsSignaled = IsSignaled,
				ThicknessLimitType = ThicknessLimitType
			};
		}

    }

}
