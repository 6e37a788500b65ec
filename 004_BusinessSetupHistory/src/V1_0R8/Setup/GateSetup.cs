using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class describes a <see cref="Gate"/>.
    /// </summary>
    public class GateSetup : System.IEquatable<GateSetup>
    {
        /// <summary>
        /// Get the id.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Get whether the gate is enabled.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Gate start(ns).
        /// </summary>
        public long Start;

        /// <summary>
        /// Gate width(ns).
        /// </summary>
        public long Width;

        /// <summary>
        /// Gate height[0, 100](%FSH).
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Get the event type.
        /// </summary>
        public GateEventType EventType;

        /// <summary>
        /// Get the gate peak type.
        /// </summary>
        public GatePeakType PeakType;

        /// <summary>
        /// Get the signal polarity.
        /// </summary>
        public GateSignalPolarity SignalPolarity;

        /// <summary>
        /// Get the configuration type.
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Get/Set the source gate id.
        /// null means no other gate is used.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        /// <inheritdoc />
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

            // Start and Width are whole nanoseconds and the tolerance is far below one, so in
            // effect they must match exactly. Threshold is a percentage of full screen height. The
            // source gate ids are nullable, so null equals only null: a gate with no source never
            // matches a gate synchronised to gate 0.
            return ID == other.ID && 
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision) && 
                   Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) && 
                   EventType == other.EventType && 
                   PeakType == other.PeakType && 
                   SignalPolarity == other.SignalPolarity && 
                   ConfigurationType == other.ConfigurationType && 
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null here, and the typed overload then
            // returns false.
            return Equals(other as GateSetup);
        }

        /// <inheritdoc />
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
