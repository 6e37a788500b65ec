/*
 * Groups the encoder definitions, the inspection type, the clicker reset and acquisition start
 * positions, and the mapping of axes to encoders. Equals returns at the first difference, checking
 * in turn the encoders, the inspection type, the four positions (approximately) and the axis
 * mappings. Both lists are sorted before they are compared, so their stored order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class EncodingSetup : IEquatable<EncodingSetup> {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(EncodingSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Sorting by Identifier makes list order irrelevant, so encoders stored as [2, 1] and
            // [1, 2] compare equal. OrderBy is stable, so encoders that share an identifier keep
            // their stored order and must line up as stored.
            var encoderSetups1 = this.EncoderSetups.OrderBy(e => e.Identifier);
            var encoderSetups2 = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!encoderSetups1.SequenceEqual(encoderSetups2)) {
                return false;
            }

            if (InspectionType != other.InspectionType) {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition)) {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition)) {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition)) {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition)) {
                return false;
            }

            // Axis mappings are sorted by Axis in the same way; a different number of mappings
            // still fails SequenceEqual.
            var inspectionEncoderSetups1 = this.InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectionEncoderSetups2 = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            if (!inspectionEncoderSetups1.SequenceEqual(inspectionEncoderSetups2)) {
                return false;
            }

            return true;
        }

        public override bool Equals(object other) {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
