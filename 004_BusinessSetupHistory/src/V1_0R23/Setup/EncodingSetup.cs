/*
 * Groups the encoder definitions, the axis-to-encoder assignments, the inspection type and the
 * clicker reset positions, and decides equality regardless of list order. Equals returns at the
 * first difference, checking the encoders first, then the inspection type, then the two reset
 * positions, and finally the axis assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;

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

            // Both lists are sorted by Identifier before SequenceEqual, so [1, 2] and [2, 1]
            // match; OrderBy is stable, so entries with the same identifier keep their relative
            // order and must line up the same way on both sides.
            var equalEncoders = EncoderSetups.OrderBy(e => e.Identifier)
                .SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier));

            if (!equalEncoders)
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // The reset positions use the comparer overload without an explicit tolerance.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }
            
            // Sorted by Axis in the same way, then compared pairwise by
            // InspectionEncoderSetup.Equals, which also checks EncoderIdentifier.
            var equalInspectionEncoders = InspectionEncoderSetups.OrderBy(i => i.Axis)
                .SequenceEqual(other.InspectionEncoderSetups.OrderBy(i => i.Axis));

            return equalInspectionEncoders;
        }

        public override bool Equals(object other) => Equals(other as EncodingSetup);
        
        public override int GetHashCode() => base.GetHashCode();
    }
}
