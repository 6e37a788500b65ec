/*
 * Groups the encoder setups, the mapping of inspection axes to encoders, the inspection type, and
 * the clicker-reset and acquisition-start positions. Equals sorts each list by its key before
 * comparing, so list order does not matter. The elements are then compared through EncoderSetup
 * and InspectionEncoderSetup equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public BusinessSetupHistory.V1_0R35.Setup.Enums.InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        public bool Equals(EncodingSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Sorting both lists by Identifier means order does not matter: encoders [2, 1] match
            // [1, 2]. SequenceEqual then calls EncoderSetup.Equals on each pair, and it fails when
            // the counts differ.
            var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!encoderSetups.SequenceEqual(otherEncoderSetups)) { return false; }

            if (InspectionType != other.InspectionType) { return false; }

            // The four positions use the overload without an explicit tolerance.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition)) { return false; }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition)) { return false; }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition)) { return false; }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition)) { return false; }

            // Axis is the sort key, so entries that map the same axes match whatever their order
            // in the list.
            var inspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
