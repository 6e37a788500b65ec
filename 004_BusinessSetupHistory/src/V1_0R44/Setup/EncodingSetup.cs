/*
 * Groups encoder definitions, their assignment to inspection axes, the inspection type and the
 * clicker-reset and acquisition-start positions. Equals sorts both encoder lists by Identifier and
 * both axis-assignment lists by Axis before comparing, so the order in which entries were added
 * does not matter. Positions are compared with AreApproximatelyEqual at its default tolerance.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // OrderBy is stable, so entries sharing an Identifier keep their original relative
            // order; two lists holding duplicate identifiers in swapped order can compare unequal.
            var encoderSetup = EncoderSetups.OrderBy(e => e.Identifier);
            var encoderSetupOther = other.EncoderSetups.OrderBy(e => e.Identifier);

            // SequenceEqual also checks length, so an extra encoder on either side makes the
            // setups unequal.
            if (!encoderSetup.SequenceEqual(encoderSetupOther))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            if (!ClickerResetScanPosition.AreApproximatelyEqual(other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!ClickerResetIndexPosition.AreApproximatelyEqual(other.ClickerResetIndexPosition))
            {
                return false;
            }

            if (!AcquisitionStartScanPosition.AreApproximatelyEqual(other.AcquisitionStartScanPosition))
            {
                return false;
            }

            if (!AcquisitionStartIndexPosition.AreApproximatelyEqual(other.AcquisitionStartIndexPosition))
            {
                return false;
            }

            var thisInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            // Lists holding the same axis assignments in any order compare equal, provided no axis
            // appears twice.
            return thisInspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the compared values.
            return base.GetHashCode();
        }
    }
}
