/*
 * Defines a gate by identifier, enabled flag, start, width, threshold, event, peak and
 * configuration types and an optional synchronization source gate, and compares gates field by
 * field. Start and Width are long values passed to the same approximate comparison as Threshold.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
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
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Comparing the nullable SynchronizationSourceGateId with == makes two nulls equal and
            // a null against any value unequal.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Only fields that Equals compares exactly are hashed. Start, Width and Threshold stay
        /// out, so gates that are approximately equal still share a hash. A null
        /// SynchronizationSourceGateId hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
