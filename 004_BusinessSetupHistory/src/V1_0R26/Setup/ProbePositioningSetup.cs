using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage probe positioning properties
	/// </summary>
	public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
	{
		/// <summary>
		/// Gets or sets the connector index.
		/// </summary>
		/// <value>
		/// The connector index.
		/// </value>
		public uint ConnectorIdentifier;

		/// <summary>
		/// Gets or sets the scan offset.
		/// </summary>
		/// <value>
		/// The scan offset.
		/// </value>
		public double ScanOffset;

		/// <summary>
		/// Gets or sets the index offset.
		/// </summary>
		/// <value>
		/// The index offset.
		/// </value>
		public double IndexOffset;

		/// <summary>
		/// Gets or sets the skew angle.
		/// </summary>
		/// <value>
		/// The skew angle.
		/// </value>
		public double SkewAngle;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is receiver.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is receiver; otherwise, <c>false</c>.
		/// </value>
		public bool IsReceiver;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(ProbePositioningSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// ConnectorIdentifier and IsReceiver, the keys MechanicalSetup sorts by, must match
			// exactly. Offsets and skew angle use a 1e-14 tolerance. Any difference here makes the
			// whole mechanical setup differ.
			return ConnectorIdentifier == other.ConnectorIdentifier
			       && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
			       && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
			       && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
			       && IsReceiver == other.IsReceiver;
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
			// A null or non-ProbePositioningSetup argument becomes null through as and compares
			// unequal.
			return Equals(other as ProbePositioningSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
