using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Gate instance setup representation.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// State of activation.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// [μs] 
        /// </summary>
        public long Start;

        /// <summary>
        /// [μs] 
        /// </summary>
        public long Width;

        /// <summary>
        /// [%]
        /// </summary>
        public double Threshold;

        public GateEventType EventType;

        public GatePeakType PeakType;

        /// <summary>
        /// Definition of the event generation. Logical boundary is when threshold area is defined between the threshold and gate upper and lower boundaries. Crossing boundary is when we define the lower/upper boundaries of the gate by using the threshold level.
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Gate Id of the gate used to calculate the start gate synchronization.
        /// When the source gate generates an event then the synchronized gate's start will 
        /// be calculated from the time of the generated event.
        /// If null then regular start gate will be calculated.
        /// </summary>
        public UInt32? SynchronizationSourceGateId;

        #region IEquatable
        /// <summary>
        /// Start and Width are whole-number longs, and they are widened to double for the tolerant
        /// comparison.
        /// </summary>
        public bool Equals(GateSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            // Check for same reference
            if (ReferenceEquals(this, other)) return true;

            return this.ID == other.ID &&
                   this.IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(this.Start, other.Start, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.Width, other.Width, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold, BusinessSetup.DoublePrecision) &&
                   this.EventType == other.EventType &&
                   this.PeakType == other.PeakType &&
                   this.ConfigurationType == other.ConfigurationType &&
                   this.SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other) => Equals(other as GateSetup);

        public override int GetHashCode() => unchecked((((((((((ID.GetHashCode() * 397) ^ IsEnabled.GetHashCode()) * 397) ^ EventType.GetHashCode()) * 397) ^ PeakType.GetHashCode()) * 397) ^ ConfigurationType.GetHashCode()) * 397) ^ SynchronizationSourceGateId.GetHashCode());
        #endregion
    }
}
