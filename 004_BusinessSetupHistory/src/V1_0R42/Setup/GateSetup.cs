/*
 * Describes one gate by identifier, enabled flag, start and width, threshold, and event, peak and
 * configuration kinds, with an optional source gate used for B-scan synchronization. Equality
 * matches the discrete fields exactly and compares Start, Width and Threshold through
 * Comparison.AreApproximatelyEqual at 1e-14. The hash uses only the exactly compared fields, so
 * equal gates always hash alike.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        /// <summary>
        /// Start and Width are whole-number longs, yet they are still passed to the approximate
        /// comparison alongside Threshold.
        /// </summary>
        public long Start;
        public long Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Used for B-scan source configuration.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // SynchronizationSourceGateId is compared with lifted ==: two nulls match, and null
            // never matches a value.
            return ID == other.ID
                && IsEnabled == other.IsEnabled
                && Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14)
                && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                && EventType == other.EventType
                && PeakType == other.PeakType
                && ConfigurationType == other.ConfigurationType
                && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a GateSetup, becomes null under the as cast and
            // compares unequal.
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked arithmetic lets each multiply by 397 wrap on overflow instead of
                // throwing. The nullable id contributes 0 when it has no value.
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
