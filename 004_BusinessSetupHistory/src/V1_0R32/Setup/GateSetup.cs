/*
 * Describes one gate: an identifier, an enabled flag, a start, a width, a threshold, four mode
 * enums and an optional synchronization source gate. Equality checks every field, with the three
 * numeric ones matched within 1E-14. The hash mixes only the fields that are compared exactly, so
 * two gates that match within the tolerance still get the same hash code.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R32.Setup.Enums;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class GateSetup : IEquatable<GateSetup>
	{
		public UInt32 ID;

		public bool IsEnabled;
		
		public Int64 Start;

		public Int64 Width;

		public double Threshold;

		public GateEventType EventType;

		public GatePeakType PeakType;

		public GateSignalPolarity SignalPolarity;

		public GateConfigurationType ConfigurationType;

		/// <summary>
		/// Null means there is no source gate. Equality treats two nulls as a match and treats a
		/// null against any value as a mismatch.
		/// </summary>
		public UInt32? SynchronizationSourceGateId;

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

            return ID == other.ID
                   && IsEnabled == other.IsEnabled
                   && Comparison.AreApproximatelyEqual(Start, other.Start, 1E-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1E-14)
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
            // Multiplying by 397 before each XOR makes the result depend on field order. The
            // unchecked block lets the product wrap instead of throwing if overflow checking is
            // turned on.
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                // A null source gate id hashes to 0, so "no source gate" mixes in the same way as
                // a zero value.
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
