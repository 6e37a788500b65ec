using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage gate properties
	/// </summary>
	public class GateSetup : IEquatable<GateSetup>
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public uint ID;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsEnabled;

		/// <summary>
		/// Gets or sets the start.
		/// </summary>
		/// <value>
		/// The start.
		/// </value>
		public long Start;

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		public long Width;

		/// <summary>
		/// Gets or sets the threshold.
		/// </summary>
		/// <value>
		/// The threshold.
		/// </value>
		public double Threshold;

		/// <summary>
		/// Gets or sets the type of the event.
		/// </summary>
		/// <value>
		/// The type of the event.
		/// </value>
		public GateEventType EventType;

		/// <summary>
		/// Gets or sets the type of the peak.
		/// </summary>
		/// <value>
		/// The type of the peak.
		/// </value>
		public GatePeakType PeakType;

		/// <summary>
		/// Gets or sets the signal polarity of the gate detection
		/// </summary>
		public GateSignalPolarity SignalPolarity;

		/// <summary>
		/// Gets or sets the type of the gate configuration.
		/// </summary>
		/// <value>
		/// The type of the gate configuration.
		/// </value>
		public GateConfigurationType ConfigurationType;

		/// <summary>
		/// Gets or sets the synchronization source gate ID
		/// </summary>
		/// <remarks>Used when ConfigurationType is set to Synchronized</remarks>
		public uint? SynchronizationSourceGateId;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(GateSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// ID, IsEnabled and the four enum settings must match exactly. Start and Width are
			// long but still go through the same 1e-14 approximate comparison as Threshold. The
			// lifted == on SynchronizationSourceGateId treats two nulls as equal and a null
			// against any value as different. It is compared even when ConfigurationType is not
			// Synchronized, so a leftover source id still marks two gates as different.
			return ID == other.ID
			       && IsEnabled == other.IsEnabled
			       && Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14)
			       && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
			       && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
			       && EventType == other.EventType
			       && PeakType == other.PeakType
			       && SignalPolarity == other.SignalPolarity
			       && ConfigurationType == other.ConfigurationType
			       && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			// A null or non-GateSetup argument becomes null through as and compares unequal.
			return Equals(other as GateSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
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
