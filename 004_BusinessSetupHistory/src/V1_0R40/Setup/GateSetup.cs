/*
 * Describes one gate: identifier, enable flag, start and width as long positions, threshold,
 * event, peak and configuration types, and an optional source gate for synchronization. Equals
 * compares Start, Width and Threshold within the AreApproximatelyEqual tolerance and every other
 * field exactly.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using BusinessSetupHistory.V1_0R40.Setup.Enums;
    using BusinessSetupHistory.V1_0R40.Setup.Outputs;
    using BaseUtil.Net.Math;

    public class GateSetup : IEquatable<GateSetup>
    {
        #region Members

        public uint ID;

        public bool IsEnabled;

        public long Start;

        public long Width;

        public double Threshold;

        public GateEventType EventType;

        public GatePeakType PeakType;

        public GateConfigurationType ConfigurationType;

        // If null is used, the gate is not synchronized.
        public uint? SynchronizationSourceGateId;
        #endregion Members

        #region IEquatable
        public bool Equals(GateSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ID and IsEnabled are tested first, so a disabled gate never equals an enabled one
            // with otherwise equal values.
            return this.ID == other.ID &&
                   this.IsEnabled == other.IsEnabled &&
                     this.Start.AreApproximatelyEqual(other.Start) &&
                   this.Width.AreApproximatelyEqual(other.Width) &&
                   this.Threshold.AreApproximatelyEqual(other.Threshold) &&
                   this.EventType == other.EventType &&
                   this.PeakType == other.PeakType &&
                   this.ConfigurationType == other.ConfigurationType &&
                     this.SynchronizationSourceGateId.Equals(other.SynchronizationSourceGateId);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// The hash comes from the fields compared exactly, so equal gates hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by 397 wrap rather than throw. Start, Width and
            // Threshold stay out because values within tolerance can hash differently, and a null
            // SynchronizationSourceGateId hashes to 0.
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
        #endregion IEquatable
    }
}
