/*
 * Compares two encoding configurations: the inspection type, four clicker and acquisition
 * positions, the encoder list and the list binding axes to encoders. Both lists are sorted before
 * comparison, so the order in which encoders or axis bindings were added does not affect equality.
 * Each element is then matched through its own IEquatable Equals.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public Enums.InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Sorting by Identifier first makes [encoder 2, encoder 1] equal [encoder 1, encoder
            // 2], and lists of different length fail inside SequenceEqual. OrderBy throws on a
            // null list, so both lists must be set.
            if (!EncoderSetups.OrderBy(e => e.Identifier).SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier)))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // These four positions use the two-argument AreApproximatelyEqual overload, without
            // the explicit 1e-14 tolerance that other setups pass.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            // Axis bindings are sorted by Axis and then compared with
            // InspectionEncoderSetup.Equals, which also requires the same encoder identifier for
            // each axis.
            return InspectionEncoderSetups.OrderBy(i => i.Axis).SequenceEqual(
                other.InspectionEncoderSetups.OrderBy(i => i.Axis));
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
