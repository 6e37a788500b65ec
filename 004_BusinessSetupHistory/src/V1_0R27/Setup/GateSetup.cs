/*
 * Describes one gate: its identifier, enabled flag, start, width, threshold, event, peak, polarity
 * and configuration types, and an optional synchronization source gate. Two gates are equal when
 * every field matches. Start, Width and Threshold go through AreApproximatelyEqual with a 1e-14
 * tolerance, and the rest must match exactly.
 */
using System;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class GateSetup : IEquatable<GateSetup>
	{
		public uint                         ID;
		public bool                         IsEnabled;
		public long                         Start;
		public long                         Width;
		public double                       Threshold;
		public Enums.GateEventType          EventType;
		public Enums.GatePeakType           PeakType;
		public Enums.GateSignalPolarity     SignalPolarity;
		public Enums.GateConfigurationType  ConfigurationType;
		/// <summary>
		/// Null means the gate has no source gate. The lifted == treats two nulls as equal and a
		/// null against a value as different.
		/// </summary>
		public uint?                        SynchronizationSourceGateId;
		
		public bool Equals(GateSetup other)
		{
			// A null argument gives false. The same instance gives true without comparing fields.
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return     ID                          == other.ID
			           && IsEnabled                  == other.IsEnabled
			           && MathHelper.Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14)
			           && MathHelper.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
			           && MathHelper.Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
			           && EventType                  == other.EventType
			           && PeakType                   == other.PeakType
			           && SignalPolarity             == other.SignalPolarity
			           && ConfigurationType          == other.ConfigurationType
			           && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
		}

		public override bool Equals(object other) => Equals(other as GateSetup);

		/// <summary>
		/// Start, Width and Threshold are left out of the hash, so gates that are equal under the
		/// tolerant comparison still hash alike. Nullable GetHashCode gives 0 when
		/// SynchronizationSourceGateId has no value.
		/// </summary>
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
