/*
 * Describes one gate: an identifier, enable flag, start, width and threshold, event, peak and
 * configuration types, and an optional source gate. Equals compares the start, width and threshold
 * approximately and everything else exactly. GetHashCode draws only on the exactly compared
 * fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class GateSetup:IEquatable<GateSetup> {
        public uint ID;
        public bool IsEnabled;
        public long Start;
        public long Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateConfigurationType ConfigurationType;
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Start and Width are long, yet they go through the same approximate comparison as
            // Threshold. SynchronizationSourceGateId is a nullable uint, so two gates without a
            // source are equal on it, while a gate with source 0 differs from one with none.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other) {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Uses the six exactly compared fields, so gates that Equals accepts hash alike; a null
        /// source gate contributes 0.
        /// </summary>
        public override int GetHashCode() {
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
