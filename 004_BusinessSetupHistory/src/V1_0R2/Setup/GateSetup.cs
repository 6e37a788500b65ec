/*
 * Describes one gate: its ID, enabled flag, start, width, detection threshold, event, peak,
 * polarity and configuration types, and an optional synchronization source gate. Equals compares
 * Start, Width and Threshold within 1e-14 and everything else exactly, and GetHashCode is built
 * only from the exactly compared fields, so equal gates hash alike.
 */
using System;
using BaseUtil.Net.Math;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create a gate setup element
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {

        #region IEquatable implementation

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
            // SynchronizationSourceGateId is a nullable uint, so Equals treats two nulls as equal
            // and a null as unequal to any value.
            return
                (ID == other.ID) &&
                (IsEnabled == other.IsEnabled) &&
                Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                EventType.Equals(other.EventType) &&
                PeakType.Equals(other.PeakType) &&
                SignalPolarity.Equals(other.SignalPolarity) &&
                ConfigurationType.Equals(other.ConfigurationType) &&
                SynchronizationSourceGateId.Equals(other.SynchronizationSourceGateId);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field inside unchecked, so overflow
        /// wraps instead of throwing. A null SynchronizationSourceGateId contributes 0, since
        /// Nullable&lt;T&gt;.GetHashCode returns 0 when no value is present.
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
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
        #endregion
        #region Fields (Serialized)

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
        #endregion
    }
}
