/*
 * Describes one gate: identifier, enable flag, start and width, threshold, event type, peak type,
 * configuration and an optional gate it synchronizes on. Equality compares start, width and
 * threshold within BusinessSetup.DoublePrecision and the rest exactly. The hash uses only the
 * fields that are compared exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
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
        /// This field is nullable, and in Equals null matches only null.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return ID == other.ID
                   && IsEnabled == other.IsEnabled
                   && Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision)
                   && EventType == other.EventType
                   && PeakType == other.PeakType
                   && ConfigurationType == other.ConfigurationType
                   && (SynchronizationSourceGateId == other.SynchronizationSourceGateId);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Leaving out Start, Width and Threshold keeps the hash consistent with Equals,
                // because values it accepts as approximately equal can hash differently. For
                // example, ID 2 with the gate enabled gives 2*397 ^ 1 = 795 before the enums are
                // mixed in.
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
