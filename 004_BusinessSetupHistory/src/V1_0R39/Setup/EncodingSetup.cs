/*
 * Groups the encoders and the per-axis inspection encoder assignments with the inspection type and
 * the clicker-reset and acquisition-start positions. Equality ignores the order of both lists by
 * sorting them before comparing element by element. The four positions are checked with the
 * two-argument AreApproximatelyEqual.
 */
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public InspectionType InspectionType;

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public double ClickerResetScanPosition;

        public double ClickerResetIndexPosition;

        public double AcquisitionStartScanPosition;

        public double AcquisitionStartIndexPosition;

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Sorting by Identifier makes encoders listed as 2,1 and 1,2 compare equal. OrderBy is
            // stable, so two encoders that share an identifier keep their list order and must then
            // appear in the same order on both sides.
            var encodersA = EncoderSetups.OrderBy(e => e.Identifier);
            var encodersB = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!encodersA.SequenceEqual(encodersB))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            // The inspection encoder setups are sorted by Axis the same way, and sequences of
            // different length fail in SequenceEqual.
            var setupsA = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var setupsB = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return setupsA.SequenceEqual(setupsB);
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
