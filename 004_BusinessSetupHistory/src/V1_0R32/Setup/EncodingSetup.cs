/*
 * Groups the encoder list, the per-axis inspection encoder list, the inspection type and the
 * clicker-reset and acquisition-start positions. Two encodings are compared regardless of the
 * order of their lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both encoder lists are sorted by Identifier before SequenceEqual, so [id 2, id 1]
            // equals [id 1, id 2]. OrderBy is stable, so encoders that share an Identifier keep
            // their list order and must then line up position by position.
            var setups1 = EncoderSetups.OrderBy(e => e.Identifier);
            var setups2 = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!setups1.SequenceEqual(setups2)) return false;
            if (InspectionType != other.InspectionType) return false;
            // These positions use the overload with no tolerance argument rather than
            // DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition)) return false;
            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition)) return false;
            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition)) return false;
            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition)) return false;

            // Inspection encoder setups are matched the same way after sorting by Axis. The scalar
            // checks above run first and return early on any mismatch.
            var inspectionSetups1 = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectionSetups2 = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return inspectionSetups1.SequenceEqual(inspectionSetups2);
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
