/*
 * Describes one gate: identifier, enable flag, integer start and width, a threshold, event, peak,
 * polarity and configuration kinds, and an optional source gate for synchronization. Equality is
 * exact for everything except Threshold, which matches within 1E-14. The hash combines every
 * exactly compared field.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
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
        /// Null means no synchronization source. Two nulls compare equal, while null against any
        /// value compares unequal.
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

            // Start and Width are integers and are compared exactly.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Start == other.Start &&
                   Width == other.Width &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold,
                       1E-14) &&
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

        /// <summary>
        /// Threshold is left out because it matches within a tolerance. The unchecked block lets
        /// the multiply-by-397 steps wrap instead of throwing under checked arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ Start.GetHashCode();
                hash = (hash * 397) ^ Width.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null source gate hashes to 0, so null and a source of 0 add the same amount
                // here while still comparing unequal.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
