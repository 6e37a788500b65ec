using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Every field is compared. Start and Width are nanosecond longs converted to double for the
    /// tolerance check.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        /// <summary>
        /// Gets or sets the identifier
        /// </summary>
        public uint ID;

        /// <summary>
        /// Gets or sets if this gate is enabled or not
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Gets or sets the start in nanoseconds
        /// </summary>
        public long Start;

        /// <summary>
        /// Gets or sets the width in nanoseconds
        /// </summary>
        public long Width;

        /// <summary>
        /// Gets or sets the event type
        /// </summary>
        public GateEventType EventType;

        /// <summary>
        /// Gets or sets the peak type
        /// </summary>
        public GatePeakType PeakType;

        /// <summary>
        /// Gets or sets the polarity
        /// </summary>
        public GateSignalPolarity SignalPolarity;

        /// <summary>
        /// Gets or sets the threshold in percent
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Gets or sets the Type of gate (classic or cross type)
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Gets or sets the identifier of the gate used to synchronize this gate or null if there is no synchronization.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        /// <inheritdoc />
        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Disabled gates are still compared on every setting, so a disabled gate's start or
            // threshold still affects the result. SynchronizationSourceGateId uses lifted nullable
            // ==: two nulls match, and null never matches an id.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Math.Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision) &&
                   Math.Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                   Math.Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   SignalPolarity == other.SignalPolarity &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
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
    }
}
