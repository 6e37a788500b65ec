/*
 * Holds one gate's settings as public fields and gives them value equality. Equals checks for null
 * first, then for the same reference, then compares every field. ID, the flag, the three enums and
 * the nullable source gate id must match exactly. Start, Width and Threshold go through
 * Comparison.AreApproximatelyEqual with 1e-14. GetHashCode mixes only the exactly compared fields.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

    /// <summary>
    /// Represent a gate configuration for review purpose or persistence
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
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means no source gate. The lifted == on uint? treats two nulls as equal and never
        /// matches a null against a set id.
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

            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        /// <summary>
        /// A non-GateSetup argument becomes null through the as cast, so the typed Equals returns
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next field. The
                // unchecked block makes the multiplication wrap instead of throw. Start, Width and
                // Threshold stay out of the hash.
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
