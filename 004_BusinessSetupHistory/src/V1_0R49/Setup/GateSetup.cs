/*
 * Describes one gate: its ID, enabled flag, start, width and threshold, its event, peak and
 * configuration types, and an optional source gate for synchronization. ContextSetup compares its
 * gate list in order through this Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using static BusinessSetupHistory.V1_0R49.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public long Start;
        public long Width;
        public double Threshold;

        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Null means there is no synchronization source. Both Equals and the hash handle null, and
        /// null matches only null.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        #region Comparison

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Start and Width are longs that are widened to double for the tolerance check.
            // Threshold is a double.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, DoublePrecision) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            // Start, Width and Threshold are compared approximately, so they are left out of the hash.
            unchecked
            {
                // Uses seed 17 and multiplier 23. Example: ID 1 and IsEnabled false give 17*23+1 =
                // 392, then 392*23+0 = 9016, before the enum fields are added.
                int hash = 17;
                hash = hash * 23 + ID.GetHashCode();
                hash = hash * 23 + IsEnabled.GetHashCode();
                hash = hash * 23 + EventType.GetHashCode();
                hash = hash * 23 + PeakType.GetHashCode();
                hash = hash * 23 + ConfigurationType.GetHashCode();
                // A null synchronization ID hashes to 0 through Nullable.GetHashCode.
                hash = hash * 23 + SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }

        #endregion
    }
}
