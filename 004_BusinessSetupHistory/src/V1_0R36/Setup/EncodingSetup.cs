/*
 * Gathers the encoders, inspection type, clicker reset and acquisition start positions of a scan,
 * and compares two encodings regardless of list order. Encoders are sorted by Identifier and
 * inspection encoders by Axis before a pairwise comparison through their own Equals. Positions use
 * the approximate comparison, and each check returns false as soon as it fails.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class EncodingSetup : System.IEquatable<EncodingSetup>
    {
        /// <summary>
        /// Must stay non-null, because Equals sorts both lists without a null check.
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(EncodingSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;


            // Sorting makes order irrelevant: encoders with identifiers [2, 1] equal [1, 2] when
            // each pair is equal. OrderBy is stable, so encoders sharing an identifier keep their
            // list order and must match in that order.
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            var selfEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            if (!selfEncoderSetups.SequenceEqual(otherEncoderSetups))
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

            // Inspection encoders are likewise sorted by Axis, so the same pairs listed in another
            // order still compare equal.
            var selfInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return selfInspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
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
