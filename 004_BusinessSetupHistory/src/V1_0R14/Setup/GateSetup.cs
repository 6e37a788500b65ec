/*
 * Describes one gate: identifier, enable flag, start and width, threshold, event, peak, polarity
 * and configuration types, and an optional synchronization source gate. Equals requires exact
 * matches everywhere except Threshold. GetHashCode mixes only the exactly compared fields, so
 * equal gates get the same hash.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class GateSetup:System.IEquatable<GateSetup>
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
        /// Nullable. A null value adds 0 to the hash through Nullable.GetHashCode.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        
        #region IEquatable Implement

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

            // Start and Width are compared exactly, Threshold within DoublePrecision.
            // SynchronizationSourceGateId uses lifted ==, so two nulls are equal and null against
            // a value is not.
            return (ID == other.ID && IsEnabled == other.IsEnabled && Start == other.Start
                   && Width == other.Width
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) && EventType == other.EventType
                   && PeakType == other.PeakType && SignalPolarity == other.SignalPolarity && ConfigurationType == other.ConfigurationType
                   && SynchronizationSourceGateId == other.SynchronizationSourceGateId);
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Threshold is left out because Equals compares it within a tolerance. Two
                // thresholds that Equals accepts as close can still differ bitwise and would hash
                // apart.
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

        #endregion
    }
}
