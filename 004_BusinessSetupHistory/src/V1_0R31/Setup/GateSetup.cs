using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Gate settings, compared field by field so that changes between stored setup versions can be
    /// detected.
    /// </summary>
    public class GateSetup : IEquatable<GateSetup>
    {
        /// <summary>
        /// Unsigned identifier of the gate, unique per gate
        /// </summary>
        public uint ID;
        /// <summary>
        /// Specifies whenever gate is in activated state or not
        /// </summary>
        public bool IsEnabled;
        /// <summary>
        /// Start position of the measurement window in ns from the beginning of the Ascan
        /// </summary>
        public long Start;
        /// <summary>
        /// Width of the measurement window in ns
        /// </summary>
        public long Width;
        /// <summary>
        /// Threshold for measurement to occur in % of the gate value
        /// </summary>
        public double Threshold;
        /// <summary>
        /// Measurement type of the gate
        /// </summary>
        public GateEventType EventType;
        /// <summary>
        /// Type of peak to search within measurement window for NOSAM
        /// </summary>
        public GatePeakType PeakType;
        /// <summary>
        /// Type of signal (positive, negative or dual) in which event is search for by gate
        /// </summary>
        public GateSignalPolarity SignalPolarity;
        /// <summary>
        /// Type of configuration applied to gate (ex: enveloped signal v/s rf signal for threshold)
        /// </summary>
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Gate identifier for synchronization
        /// </summary>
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

            // Start and Width are integers and are compared exactly, Threshold with tolerance.
            // The other fields must match exactly, and a null sync gate id only equals another
            // null.
            return 
                ID == other.ID && 
                IsEnabled == other.IsEnabled && 
                Start == other.Start && 
                Width == other.Width && 
                Threshold.AreApproximatelyEqual(other.Threshold) && 
                EventType == other.EventType && 
                PeakType == other.PeakType && 
                SignalPolarity == other.SignalPolarity && 
                ConfigurationType == other.ConfigurationType && 
                SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            // Any argument that is not a GateSetup, null included, gives false through the
            // as-cast.
            return Equals(other as GateSetup);
        }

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
