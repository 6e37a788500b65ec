/*
 * Holds the encoders, the inspection type, the per-axis inspection encoder assignments, and the
 * clicker reset and acquisition start positions. Equals treats both lists as unordered: it sorts
 * encoders by Identifier and inspection encoders by Axis, then compares them element by element.
 * The four positions are compared with Comparison's default tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public Enums.InspectionType InspectionType;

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

            // Sorting makes list order irrelevant, so encoders with identifiers [2, 1] match [1,
            // 2]. Entries must be non-null because the key selector reads each one. Duplicates of
            // one identifier keep their list order because OrderBy is stable.
            var thisEncoders = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!thisEncoders.SequenceEqual(otherEncoders))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // These four positions use the AreApproximatelyEqual overload without a tolerance
            // argument, not DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            var thisEncodersForInspection = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherEncodersForInspection = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return thisEncodersForInspection.SequenceEqual(otherEncodersForInspection);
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
