/*
 * Describes one gate: its ID, enabled flag, start, width, threshold, event and peak types, signal
 * polarity, configuration type, and an optional synchronization source gate. Equals checks the
 * fields one by one and returns false at the first difference. Threshold is the only field
 * compared with a tolerance (1e-14). GetHashCode combines every other field, so any two gates that
 * Equals accepts always share a hash.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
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
        /// Null means no source gate. Null and 0 are different values here.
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

            if (ID != other.ID)
            {
                return false;
            }

            if (IsEnabled != other.IsEnabled)
            {
                return false;
            }

            // Start and Width are longs, so they are compared exactly.
            if (Start != other.Start)
            {
                return false;
            }

            if (Width != other.Width)
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14))
            {
                return false;
            }

            if (EventType != other.EventType)
            {
                return false;
            }

            if (PeakType != other.PeakType)
            {
                return false;
            }

            if (SignalPolarity != other.SignalPolarity)
            {
                return false;
            }

            if (ConfigurationType != other.ConfigurationType)
            {
                return false;
            }

            // Nullable equality is true when both values are null or both hold the same number.
            // For example, null vs null is true, 5 vs 5 is true, and null vs 0 is false.
            return SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Threshold is left out because it matches within a tolerance, and hashing it
                // could separate gates that Equals accepts.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ Start.GetHashCode();
                hash = (hash * 397) ^ Width.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null SynchronizationSourceGateId hashes to 0, so null and 0 add the same term
                // even though Equals tells them apart.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
