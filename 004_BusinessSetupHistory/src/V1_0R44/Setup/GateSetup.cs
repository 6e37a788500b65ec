/*
 * Describes one gate: identifier, enable flag, integer start and width, threshold, event, peak and
 * configuration types, and an optional synchronization source gate. Equals compares every field,
 * with only Threshold allowed a 1E-14 tolerance, and GetHashCode combines every field except
 * Threshold so tolerant matches still share a hash.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    /// <summary>
    /// Start and Width are longs and are compared exactly.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public long Start = 0;
        public long Width = 0;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Nullable; a null value contributes 0 in GetHashCode.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Start and Width are integers and are compared exactly. A null sync gate ID matches
            // only another null.
            return ID == other.ID && IsEnabled == other.IsEnabled &&
                   Start == other.Start &&
                   Width == other.Width &&
                   Threshold.AreApproximatelyEqual(other.Threshold, 1E-14) && EventType == other.EventType &&
                   PeakType == other.PeakType && ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running hash by 397 and XORs the next field, inside
                // unchecked so overflow wraps instead of throwing. Example: ID 1 gives 1, then
                // IsEnabled true (hash 1) gives 397 ^ 1 = 396.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ Start.GetHashCode();
                hash = (hash * 397) ^ Width.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
