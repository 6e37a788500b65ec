/*
 * Describes one gate: ID, enabled flag, start, width, threshold, event, peak, polarity,
 * configuration type and an optional synchronization source gate. Equality checks all of these,
 * with start, width and threshold within BusinessSetup.DoublePrecision and the rest exact. The
 * hash mixes in only the exactly compared fields.
 */
using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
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
        public GateSignalPolarity SignalPolarity;
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means no synchronization source. With ==, two nulls are equal, and null never
        /// equals an ID.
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

            return ID == other.ID &&
                IsEnabled == other.IsEnabled &&
                Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) &&
                EventType == other.EventType &&
                PeakType == other.PeakType &&
                SignalPolarity == other.SignalPolarity &&
                ConfigurationType == other.ConfigurationType &&
                SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            // Start, Width and Threshold stay out of the hash because they match only
            // approximately, and including them could give equal gates different hashes. The
            // nullable source ID hashes to 0 when it has no value. Each step multiplies by 397 and
            // XORs in the next field, wrapping on overflow.
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
