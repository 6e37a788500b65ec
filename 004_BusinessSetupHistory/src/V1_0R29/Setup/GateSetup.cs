/*
 * Describes one gate by its identity, on/off state, start, width, threshold and four enum
 * settings, plus an optional source gate for synchronization. Equality checks every field and uses
 * a 1e-14 tolerance for the three numeric extents. The hash is built only from the fields compared
 * exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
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
        /// Null means no synchronization source. Two gates that both hold null compare equal, and
        /// null never equals a set id.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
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
                // Start, Width and Threshold are left out because they are matched with a
                // tolerance, and hashing only the exact fields keeps equal gates on equal hash
                // codes.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null SynchronizationSourceGateId hashes to 0.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
