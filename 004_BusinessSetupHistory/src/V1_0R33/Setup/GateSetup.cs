/*
 * Holds one gate's settings and gives them value equality, so two setups can be compared field by
 * field. Start, Width and Threshold are compared with a tolerance of 1e-14. The identifier,
 * enabled flag, enum settings and optional source gate id must match exactly. The hash code mixes
 * in only the exactly compared fields, so setups that Equals accepts always hash alike.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup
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

        /// <summary>
        /// Null means no source gate is set. Two nulls compare equal, and a null value hashes to 0.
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
            return (ID == other.ID && IsEnabled == other.IsEnabled && Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) && EventType == other.EventType && PeakType == other.PeakType && SignalPolarity == other.SignalPolarity && ConfigurationType == other.ConfigurationType && SynchronizationSourceGateId == other.SynchronizationSourceGateId);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and xors in one more exactly compared field. The
                // unchecked block lets the product wrap instead of throwing on overflow.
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
