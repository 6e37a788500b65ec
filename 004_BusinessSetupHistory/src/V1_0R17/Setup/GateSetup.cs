using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// One gate of a context: position, width, threshold and detection options.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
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

            // Start and Width are long and go through the static Comparison helper.
            // SynchronizationSourceGateId is nullable: null equals null, and null never equals a
            // value.
            return ID == other.ID &&
                IsEnabled == other.IsEnabled &&
                Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                Threshold.AreApproximatelyEqual(other.Threshold, BusinessSetup.DoublePrecision) &&
                EventType == other.EventType &&
                PeakType == other.PeakType &&
                SignalPolarity == other.SignalPolarity &&
                ConfigurationType == other.ConfigurationType &&
                SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            // Non-GateSetup arguments compare unequal.
            return this.Equals(other as GateSetup);
        }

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

        /// <summary>
        /// Gets the ID
        /// </summary>
        public uint ID;

        /// <summary>
        /// Gets a value indicating whether the gate is enabled
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Gets the start position of the gate
        /// </summary>        
        public long Start;

        /// <summary>
        /// Gets the width of the gate
        /// </summary>        
        public long Width;

        /// <summary>
        /// Gets the gate threshold
        /// </summary>       
        public double Threshold;

        /// <summary>
        /// Gets the event type
        /// </summary>
        public Enums.GateEventType EventType;

        /// <summary>
        /// Gets the peak type
        /// </summary>
        public Enums.GatePeakType PeakType;

        /// <summary>
        /// Gets the type of signal on the gate : positive, negative, or both
        /// </summary>
        public Enums.GateSignalPolarity SignalPolarity;

        /// <summary>
        /// Gets the input or output signal type
        /// </summary>
        public Enums.GateConfigurationType ConfigurationType;

        /// <summary>
        /// Gets the GateID used as synchronization source for this GateSetup, if defined.
        /// </summary>
        public uint? SynchronizationSourceGateId;
    }
}
