/*
 * Holds the settings of one ultrasonic gate as public serializable fields and gives them value
 * equality. The typed Equals compares ID, the enabled flag, the four enums and the optional source
 * gate id exactly. It compares Start, Width and Threshold through Comparison.AreApproximatelyEqual
 * with a tolerance of 1e-14. The object overload forwards to it, so a null argument or one of
 * another type yields false, and GetHashCode mixes only the exactly compared fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{

    /// <summary>
    /// Ultrasonic gate setup history.
    /// </summary>
    [Serializable]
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
        /// Null means no source gate. Equals treats two nulls as equal and a null against any value
        /// as different, and the hash takes 0 for null.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        /// <inheritdoc/>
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
            return
                ID == other.ID &&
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

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                // Start, Width and Threshold are left out because they only have to match within a
                // tolerance, so hashing them could give different codes to equal gates. Each step
                // multiplies by 397 and XORs in the next field, and overflow wraps silently inside
                // unchecked.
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
