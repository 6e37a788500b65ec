/*
 * Groups the inspection type, the encoder list, the axis-to-encoder assignments and the
 * clicker-reset and acquisition-start positions. Equals checks the encoders first, then the
 * inspection type and the four positions, then the assignments, and returns false at the first
 * mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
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

        #region IEquatable

        public bool Equals(EncodingSetup other)
        {
            if (other is null) return false;
            if (this == other) return true;

            // Sorting by Identifier before SequenceEqual makes list order irrelevant: encoders
            // listed [2, 1] and [1, 2] compare equal. OrderBy is stable, so entries that share an
            // identifier keep their list order.
            var encoderSetups1 = EncoderSetups.OrderBy(e => e.Identifier);
            var encoderSetups2 = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!encoderSetups1.SequenceEqual(encoderSetups2)) return false;

            if (InspectionType != other.InspectionType) return false;

            // The four positions use the comparison helper's default tolerance, not
            // BusinessSetup.DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition)) return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition)) return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition)) return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition)) return false;

            // Assignments are sorted by Axis for the same reason and then compared element by
            // element with InspectionEncoderSetup.Equals.
            var inspectionEncoderSetup1 = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectionEncoderSetup2 = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return inspectionEncoderSetup1.SequenceEqual(inspectionEncoderSetup2);
        }

        public override bool Equals(object other) => Equals(other as EncodingSetup);

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
