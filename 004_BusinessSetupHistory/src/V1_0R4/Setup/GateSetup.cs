using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Gate setup.
    /// </summary>
    public class GateSetup : System.IEquatable<GateSetup>
    {
        /// <summary>
        /// Gate identifier.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Sets the gate enabling.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Sets the beginning of the range within the ultrasonic signal waveform that is targeted by theg ate.
        /// </summary>
        public long Start;

        /// <summary>
        /// Sets the width of the range within the ultrasonic signal waveform that is targeted by the gate.
        /// </summary>
        public long Width;

        /// <summary>
        /// Gets or sets the gate threshold.
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Gets the echo event type. Determines the types of events that are analyzed within the specified gate.
        /// The <see cref="FlankTriggerType"/> parameter is only used when the <see cref="GateEventType"/> parameter is set to <see cref="GateEventType.Flank"/>.
        /// </summary>
        public GateEventType EventType;

        /// <summary>
        /// Sets whether the gate parameters are measured (TakeOffTimeOfFlight, CenterTimeOfFlight and MaxAmplitude) are based on gate peak.
        /// </summary>
        public GatePeakType PeakType;

        /// <summary>
        /// Sets the gate signal polarity.
        /// </summary>
        public GateSignalPolarity SignalPolarity;

        /// <summary>
        /// Gets or sets the gate configuration^type.
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Gets or sets the gate synchronization source identifier.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Start and Width are integers and are compared exactly. SynchronizationSourceGateId
            // uses lifted equality. Null matches only null, and a null never matches a set
            // identifier.
            return ID == other.ID &&
                Start == other.Start &&
                Width == other.Width &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) &&
                EventType == other.EventType &&
                PeakType == other.PeakType &&
                SignalPolarity == other.SignalPolarity &&
                ConfigurationType == other.ConfigurationType &&
                IsEnabled == other.IsEnabled &&
                SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other) { return Equals(other as GateSetup); }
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
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
