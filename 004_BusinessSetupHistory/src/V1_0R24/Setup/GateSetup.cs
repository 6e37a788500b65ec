/*
 * Holds one gate's settings as public fields and gives them value equality. Equals matches every
 * field exactly except Threshold, which is matched within a tolerance of 1e-14. GetHashCode mixes
 * every field except Threshold, so two gates that differ only by a tiny Threshold amount still
 * hash alike.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup
{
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
		public uint? SynchronizationSourceGateId;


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

            // Stops at the first mismatch. The nullable id comparison is lifted, so it is true
            // only when both ids are null or both hold the same value.
            return ID == other.ID
                   && IsEnabled == other.IsEnabled
                   && Start == other.Start
                   && Width == other.Width
                   && Threshold.AreApproximatelyEqual(other.Threshold, 0.00000000000001)
                   && EventType == other.EventType
                   && PeakType == other.PeakType
                   && SignalPolarity == other.SignalPolarity
                   && ConfigurationType == other.ConfigurationType
                   && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next field,
                // wrapping on overflow; for ID 1 and IsEnabled true the first two steps give 1,
                // then 1 * 397 ^ 1 = 396.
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
