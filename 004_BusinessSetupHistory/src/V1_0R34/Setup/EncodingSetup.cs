/*
 * Groups the encoders, their axis assignments, the inspection type, and the clicker-reset and
 * acquisition-start positions. Equals does not depend on list order: it sorts the encoder setups
 * by Identifier and the inspection encoder setups by Axis, then compares them with SequenceEqual,
 * which calls each element's IEquatable Equals. Between the two list checks it compares the
 * inspection type exactly and the four positions within the default tolerance of
 * Comparison.AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        /// <summary>
        /// Both lists start empty. Equals passes them to OrderBy, which throws
        /// ArgumentNullException if either list is set to null.
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // OrderBy is stable, so two encoders with the same Identifier keep their list order.
            // For example, [id 1 A, id 1 B] and [id 1 B, id 1 A] compare A with B and are unequal.
            var sortedThis = EncoderSetups.OrderBy(e => e.Identifier);
            var sortedOther = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!sortedThis.SequenceEqual(sortedOther))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // This call and the three below use the overload without an explicit tolerance.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
            {
                return false;
            }

            // The inspection setups are compared last, so the cheaper scalar checks can reject
            // first.
            var sortedInspectionThis = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var sortedInspectionOther = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return sortedInspectionThis.SequenceEqual(sortedInspectionOther);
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
