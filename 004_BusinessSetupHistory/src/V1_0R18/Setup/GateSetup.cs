/*
 * Describes one gate of a context: whether it is enabled, its start, width and threshold, its
 * detection settings and an optional synchronization source gate. Equals compares all ten fields,
 * and GetHashCode hashes only the seven that are compared exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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
		/// Null means there is no source gate; in Equals, null equals only another null.
		/// </summary>
		public uint? SynchronizationSourceGateId;

		public bool Equals(GateSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Start and Width are longs, but they go through the same tolerance comparison as
			// Threshold.
			return ID == other.ID
					&& IsEnabled == other.IsEnabled
					&& Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision)
					&& Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision)
					&& Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision)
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
				// Start, Width and Threshold stay out of the hash because tolerant equality could
				// give equal gates different values.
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
