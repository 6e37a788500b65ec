/*
 * Groups the encoders, the encoder assigned to each inspection axis, the inspection type, and the
 * clicker-reset and acquisition-start positions. Equals sorts both encoder lists by Identifier and
 * both axis lists by Axis before comparing, so list order does not matter. It returns false at the
 * first difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        public bool Equals(EncodingSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // OrderBy is a stable sort, so encoders sharing an Identifier keep their list order
            // and must line up the same way in both setups.
            var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!encoderSetups.SequenceEqual(otherEncoderSetups)) { return false; }
            if (InspectionType != other.InspectionType) { return false; }
            // These positions use Comparison's default tolerance rather than DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition)) { return false; }
            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition)) { return false; }
            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition)) { return false; }
            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition)) { return false; }

            // Sorted by Axis only after the cheaper scalar checks have passed.
            var inspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
        }

        public override bool Equals(object other) => Equals(other as EncodingSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
