/*
 * Describes one gate: its identity, whether it is enabled, its integer start and width, and its
 * threshold. It also holds the event and peak types, the signal polarity, the configuration type
 * and an optional synchronization source gate. Equality is exact on every field except Threshold,
 * and the hash combines exactly the fields that Equals compares exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        public UInt32 ID;
        public bool IsEnabled;
        public Int64 Start;
        public Int64 Width;
        public double Threshold;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.GateEventType EventType;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.GatePeakType PeakType;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.GateSignalPolarity SignalPolarity;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means no synchronization source. Two null values compare equal through the lifted
        /// == operator.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Start and Width are integers and are compared exactly.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Start == other.Start &&
                   Width == other.Width &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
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
            unchecked
            {
                // Threshold is left out because it only matches within 1e-14. Each other field is
                // folded in by multiplying the running hash by 397 and XORing in that field's
                // hash.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ Start.GetHashCode();
                hash = (hash * 397) ^ Width.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null Nullable<uint> hashes to 0, the same as a gate synchronized to gate 0.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
