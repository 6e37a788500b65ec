using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    /// <summary>
    /// Start and Width are longs but are compared as floats.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public long Start = 0;
        public long Width = 0;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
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
            // The float cast loses precision above 2^24. For example, 16777217 and 16777216 both
            // become 16777216f and compare equal. A null sync gate ID matches only another null.
            return ID == other.ID && IsEnabled == other.IsEnabled &&
                   ((float) Start).AreApproximatelyEqual((float) other.Start, 1E-14) &&
                   ((float) Width).AreApproximatelyEqual((float) other.Width, 1E-14) &&
                   Threshold.AreApproximatelyEqual(other.Threshold, 1E-14) && EventType == other.EventType &&
                   PeakType == other.PeakType && ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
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
