/*
 * Describes one gate: its identifier, enabled flag, start, width, threshold, event and peak types,
 * polarity, configuration, and an optional source gate for synchronization. Equals compares Start,
 * Width and Threshold within BusinessSetup.DoublePrecision and every other field exactly.
 * GetHashCode uses only the exactly compared fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // SynchronizationSourceGateId is nullable and compared with lifted ==, so two
            // unsynchronized gates (both null) match.
            return
                ID == other.ID &&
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

        /// <summary>
        /// Start, Width and Threshold are left out because they are compared approximately. Gates
        /// that are equal within tolerance therefore still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null SynchronizationSourceGateId hashes to 0 through Nullable<T>.GetHashCode.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
