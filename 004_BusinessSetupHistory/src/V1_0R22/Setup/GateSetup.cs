using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    /// <summary>
    /// One gate of a channel context: position, width, threshold and detection options.
    /// </summary>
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Start and Width are cast to float before comparing. Above 16,777,216 adjacent long
            // values can round to the same float and compare equal. SynchronizationSourceGateId:
            // null equals null, and null never equals a value.
            return ID == other.ID
                   && IsEnabled == other.IsEnabled
                   && Comparison.AreApproximatelyEqual((float)Start, (float)other.Start, 1e-14)
                   && Comparison.AreApproximatelyEqual((float)Width, (float)other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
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
            return base.GetHashCode();
        }
    }
}
