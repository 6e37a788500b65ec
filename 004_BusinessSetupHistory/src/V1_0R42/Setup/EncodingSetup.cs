/*
 * Groups the encoder definitions, the axis-to-encoder assignments, the inspection type and four
 * reset and start positions, and decides whether two such groups match. Both lists are compared
 * after sorting by a key, not in stored order: encoders by Identifier and assignments by Axis.
 * Each element pair is then checked with its own Equals. GetHashCode is the reference-based hash
 * inherited from object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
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
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Sorting both sides first makes the result independent of list order, so encoders
            // stored as [2,1] and [1,2] match when the entries with equal identifiers match.
            // OrderBy is stable, so entries sharing an Identifier keep their stored order and must
            // line up in that order.
            IOrderedEnumerable<EncoderSetup> myOrderedEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            IOrderedEnumerable<EncoderSetup> otherOrderedEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            // SequenceEqual also fails when the two lists differ in count.
            if (!myOrderedEncoderSetups.SequenceEqual(otherOrderedEncoderSetups))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // No tolerance is passed here, so the four positions use the helper's default
            // tolerance.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            // Assignments are compared last, after the cheaper scalar checks, sorted by Axis in
            // the same way as the encoders.
            IOrderedEnumerable<InspectionEncoderSetup> myOrderedInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            IOrderedEnumerable<InspectionEncoderSetup> otherOrderedInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return myOrderedInspectionEncoderSetups.SequenceEqual(otherOrderedInspectionEncoderSetups);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not an EncodingSetup, becomes null under the as cast
            // and compares unequal.
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
