using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage encoding properties
	/// </summary>
	public class EncodingSetup : IEquatable<EncodingSetup>
	{
		/// <summary>
		/// Gets or sets the inspection type.
		/// </summary>
		/// <value>
		/// The inspection type.
		/// </value>
		public InspectionType InspectionType;

		/// <summary>
		/// Gets or sets the clicker reset scan position.
		/// </summary>
		/// <value>
		/// The clicker reset scan position.
		/// </value>
		public double ClickerResetScanPosition;

		/// <summary>
		/// Gets or sets the clicker reset index position.
		/// </summary>
		/// <value>
		/// The clicker reset index position.
		/// </value>
		public double ClickerResetIndexPosition;

		/// <summary>
		/// Gets or sets the acquisition start scan position.
		/// </summary>
		/// <value>
		/// The acquisition start scan position.
		/// </value>
		public double AcquisitionStartScanPosition;

		/// <summary>
		/// Gets or sets the acquisition start index position.
		/// </summary>
		/// <value>
		/// The acquisition start index position.
		/// </value>
		public double AcquisitionStartIndexPosition;

		/// <summary>
		/// Encoder setups
		/// </summary>
		public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

		/// <summary>
		/// Contains the axis and encoder relations
		/// </summary>
		public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(EncodingSetup other)
		{
			// Checks run in this order: encoders, inspection type, the four positions, then axis
			// mappings, and the first mismatch returns. Both lists must be non-null on both sides,
			// because OrderBy throws on a null source.
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Sorting by Identifier makes the stored order of encoders irrelevant. OrderBy is
			// stable, so encoders that share an Identifier must still appear in the same relative
			// order on both sides to match.
			var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
			var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

			if (!encoderSetups.SequenceEqual(otherEncoderSetups))
				return false;

			if (InspectionType != other.InspectionType)
				return false;

			// These four positions use the tolerance Comparison.AreApproximatelyEqual applies when
			// none is passed, not the 1e-14 given in most geometry setups.
			if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
				return false;

			if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
				return false;

			if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
				return false;

			if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
				return false;

			// Axis mappings are also sorted, so their stored order does not matter. Each pair is
			// then compared by axis and encoder identifier.
			var inspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
			var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

			return inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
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
			return Equals(other as EncodingSetup);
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
