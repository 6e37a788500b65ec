/*
 * Holds the encoders, the encoder-to-axis assignments and the reset and acquisition-start
 * positions of an inspection. Equals sorts both encoder lists by Identifier and both assignment
 * lists by Axis before comparing, so the order in which items were added does not matter. Each
 * item is matched with the Equals of EncoderSetup or InspectionEncoderSetup, and positions are
 * matched with AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Example: encoders [2, 1] and [1, 2] both sort to [1, 2] and match. OrderBy is
            // stable, so two encoders that share an identifier keep their original order, and
            // swapping such duplicates can still make the lists differ.
            var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!encoderSetups.SequenceEqual(otherEncoderSetups))
            {
                return false;
            }

            // The scalar checks return as soon as one value differs, and the inspection-encoder
            // lists are compared last.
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

            var inspectionEncoderSetups =
                InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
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
