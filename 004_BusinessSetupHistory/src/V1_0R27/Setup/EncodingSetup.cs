/*
 * Holds the encoders, the axis-to-encoder assignments, the inspection type, and the clicker-reset
 * and acquisition-start positions, and compares two setups by value. Equals sorts both encoder
 * lists by Identifier and both assignment lists by Axis before comparing them. As a result, the
 * order in which items were added does not matter. The scalar fields are checked in between, and
 * the first mismatch returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class EncodingSetup : IEquatable<EncodingSetup>
	{
		public List<EncoderSetup> EncoderSetups = new();

		public List<InspectionEncoderSetup> InspectionEncoderSetups = new();

		public Enums.InspectionType InspectionType;
		public double              ClickerResetScanPosition;
		public double              ClickerResetIndexPosition;
		public double              AcquisitionStartScanPosition;
		public double              AcquisitionStartIndexPosition;

		public bool Equals(EncodingSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// OrderBy is stable and runs lazily when SequenceEqual enumerates. Encoders with
			// identifiers [3, 1] and [1, 3] match. Encoders sharing an Identifier keep their list
			// order, so for duplicates the order still counts.
			IOrderedEnumerable<EncoderSetup> encoderSetups1 = EncoderSetups.OrderBy(e => e.Identifier);
			IOrderedEnumerable<EncoderSetup> encoderSetups2 = other.EncoderSetups.OrderBy(e => e.Identifier);

			if (!encoderSetups1.SequenceEqual(encoderSetups2))
			{
				return false;
			}

			if (InspectionType != other.InspectionType)
			{
				return false;
			}

			// These four positions use the helper's default tolerance, not the 1e-14 used
			// elsewhere.
			if (!MathHelper.Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
			{
				return false;
			}

			if (!MathHelper.Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
			{
				return false;
			}

			if (!MathHelper.Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
			{
				return false;
			}

			if (!MathHelper.Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
			{
				return false;
			}

			// Sorted by Axis only, so two assignments on the same axis are compared in their list
			// order.
			IOrderedEnumerable<InspectionEncoderSetup> inspectionEncoderSetups1 =InspectionEncoderSetups .OrderBy(i => i.Axis);

			IOrderedEnumerable<InspectionEncoderSetup> inspectionEncoderSetups2 =other .InspectionEncoderSetups.OrderBy(i => i.Axis);

			// SequenceEqual also requires equal counts, so one extra assignment makes the setups
			// unequal.
			return inspectionEncoderSetups1.SequenceEqual(inspectionEncoderSetups2);
		}

		public override bool Equals(object other) => Equals(other as EncodingSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
