/*
 * Holds one gate's settings as public fields and gives it value equality: identifiers, flags and
 * enum fields must match exactly, while Start, Width and Threshold only need to agree within the
 * tolerance of Comparison.AreApproximatelyEqual. GetHashCode draws only on the exactly compared
 * fields, so instances that Equals treats as equal still land on the same hash.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public Int64 Start;
        public Int64 Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateSignalPolarity SignalPolarity;
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means no source gate; the lifted == on nullable uint counts two nulls as equal and
        /// a null as unequal to any value.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   SignalPolarity == other.SignalPolarity &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        /// <summary>
        /// The as cast turns a non-GateSetup argument into null, which the typed overload answers
        /// with false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as GateSetup);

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
