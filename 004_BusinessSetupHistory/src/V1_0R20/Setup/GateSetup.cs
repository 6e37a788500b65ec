using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Inspection setup raw data: GateSetup
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        /// <summary>
        /// The identifier of the gate: 0, 1 or 2 (for Scan) or 10, 11 or 12 (for Index)
        /// </summary>
        public uint ID;

        /// <summary>
        /// Determines whether the gate will be taken into account in the analysis
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Start in ns
        /// </summary>
        public long Start;

        /// <summary>
        /// Width in ns
        /// </summary>
        public long Width;

        /// <summary>
        /// Threshold of the gate in percentage: -1 the gate is not in Amplitude mode, So, the threshold is [0, 100]
        /// </summary>
        public double Threshold;

        /// <summary>
        /// If the alarm is configured in Amplitude, the event value (first crossing or last crossing) used to detect the event when the signal crosses the threshold
        /// </summary>
        public GateEventType EventType;

        /// <summary>
        /// If the alarm is configured in Amplitude, the peak type value (StartPolarityFirstPeak or MaximumAmplitudeThePeak) use to search for the signal point to detect the event
        /// </summary>
        public GatePeakType PeakType;

        /// <summary>
        /// The expected polarity of the signal (positive, negative or both).
        /// If the alarm is configured in Amplitude, the peak type value (PositiveAbsolute or All) that is use to search for the signal point used to detect the event
        /// </summary>
        public GateSignalPolarity SignalPolarity;

        /// <summary>
        /// Whether the gate is a straight gate or configured for TOFD or IntersectionToo close
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Id of gate that is used for synchronization. Only used if ConfigurationType is ThicknessGateSynchro
        /// </summary>
        public uint? SynchronizationSourceGateId;

        /// <summary>
        /// Start and Width are long values widened to double for the comparison with a 1e-14
        /// tolerance. The ID must match exactly, so identical settings stored under ID 0 and ID 10
        /// are different gates.
        /// </summary>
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

            // The nullable SynchronizationSourceGateId uses lifted equality: two nulls match, and
            // null against any id does not. It is compared whatever the ConfigurationType, and
            // disabled gates are compared in full too.
            return this.ID == other.ID && this.IsEnabled == other.IsEnabled &&
                Comparison.AreApproximatelyEqual(this.Start, other.Start, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold, 1e-14) && this.EventType == other.EventType &&
                this.PeakType == other.PeakType && this.SignalPolarity == other.SignalPolarity &&
                this.ConfigurationType == other.ConfigurationType && this.SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        /// <summary>
        /// Null or a non-GateSetup object yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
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
    }
}
