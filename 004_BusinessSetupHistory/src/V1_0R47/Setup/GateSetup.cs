using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Setting of the context gate.
    /// </summary>
    public class GateSetup : System.IEquatable<GateSetup>
    {
        public uint ID;

        /// <summary>
        /// <para></para>
        /// Set to enable setting of the gate. <para></para>
        /// </summary>
        public bool IsEnabled;
        
        public long Start;
        
        public long Width;
        
        public double Threshold;


        /// <summary>
        /// <para></para>
        /// Event type. <para></para>
        /// </summary>
        public GateEventType EventType ;
        
        /// <summary>
        /// <para></para>
        /// Peak type. <para></para>
        /// </summary>
        public GatePeakType PeakType;
        
        /// <summary>
        /// <para></para>
        /// Gate configuration: indicating which types of measure should be processed for this gate.
        ///     Current TOFD measure and Max Amp are always processed so no need to specify it into gate configuration. <para></para>
        /// </summary>
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// <para></para>
        /// Gate Id to synchronize. <para></para>
        /// </summary>
        public uint? SynchronizationSourceGateId;
        
        /// <summary>
        /// A gate matches another only with the same ID, enabled state and settings. A null
        /// argument gives false.
        /// </summary>
        public bool Equals(GateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Start and Width are whole numbers passed to the tolerance comparison.
            // SynchronizationSourceGateId uses nullable equality: two nulls match, and a null
            // against a value does not.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 0.00000000000001) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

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
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
