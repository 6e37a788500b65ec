/*
 * Describes one gate by its identifier, enabled state, start, width, threshold, and its event,
 * peak, polarity, configuration and synchronization settings. It offers value equality and a hash
 * built only from the exactly compared fields.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class GateSetup : System.IEquatable<GateSetup>
    {
        public uint ID;

        public bool IsEnabled;

        public long Start;

        public long Width;

        public double Threshold;

        public Enums.GateEventType EventType;

        public Enums.GatePeakType PeakType;

        public Enums.GateSignalPolarity SignalPolarity;

        public Enums.GateConfigurationType ConfigurationType;

        public uint? SynchronizationSourceGateId;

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

            // Start and Width are longs but go through the same tolerance comparison as Threshold.
            // SynchronizationSourceGateId uses the lifted == operator, so two nulls match and a
            // null never matches a value.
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
            return this.Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Start, Width and Threshold are left out because they match within a tolerance. A
                // null SynchronizationSourceGateId hashes as 0.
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
