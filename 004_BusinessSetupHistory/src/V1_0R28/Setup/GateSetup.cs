/*
 * Describes one gate of a context: its id and on/off state, its start and width, its threshold,
 * its detection options and an optional synchronization source. Equality and hashing are kept
 * consistent with each other.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        /// <summary>
        /// Start and Width are whole numbers compared exactly; only Threshold uses a tolerance.
        /// </summary>
        public long Start;
        public long Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateSignalPolarity SignalPolarity;
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Nullable: in Equals two nulls match, and a null and a value do not.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return
                ID == other.ID &&
                IsEnabled == other.IsEnabled &&
                Start == other.Start &&
                Width == other.Width &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) &&
                EventType == other.EventType &&
                PeakType == other.PeakType &&
                SignalPolarity == other.SignalPolarity &&
                ConfigurationType == other.ConfigurationType &&
                SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other) => Equals(other as GateSetup);

        /// <summary>
        /// Mixes every compared field except Threshold. Leaving out the value compared with a
        /// tolerance keeps gates that Equals accepts on the same hash.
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
                // A null id hashes to 0, as Nullable<T>.GetHashCode returns for an empty value.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
