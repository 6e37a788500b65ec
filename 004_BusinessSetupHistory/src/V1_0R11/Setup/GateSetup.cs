/*
 * Describes one gate: identifier, enable flag, start and width, threshold, event and peak types,
 * signal polarity, configuration type and an optional source gate for synchronization. Equals
 * compares every field, with Start, Width and Threshold matched within 1e-14 and the rest matched
 * exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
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
        /// Null means no source gate; Equals treats two nulls as equal and null against a value as
        /// different.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        #region Equality and hashing

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ID == other.ID
                && IsEnabled == other.IsEnabled 
                && Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) 
                && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) 
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                && EventType == other.EventType
                && PeakType == other.PeakType
                && SignalPolarity == other.SignalPolarity
                && ConfigurationType == other.ConfigurationType
                && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Start, Width and Threshold are left out because they are compared approximately.
                // The hash mixes only exactly compared fields, so equal gates always share a hash,
                // and a null SynchronizationSourceGateId contributes 0.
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

        #endregion
    }
}
