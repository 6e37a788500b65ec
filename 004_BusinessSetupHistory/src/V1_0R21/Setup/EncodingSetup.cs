/*
 * Groups an inspection type, the encoders, which encoder drives which axis, and the clicker reset
 * positions. Equals ignores list order by sorting both encoder lists by Identifier and both axis
 * mappings by Axis before comparing them pair by pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public InspectionType InspectionType;
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;

        public bool Equals(EncodingSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorting first lets encoders with IDs [2,1] equal [1,2]. OrderBy keeps the relative
            // order of equal keys, so duplicate IDs must also appear in the same order.
            var otherEncoder = EncoderSetups.OrderBy(e => e.Identifier);
            var encoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!otherEncoder.SequenceEqual(encoders))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Both clicker positions use the library's default tolerance, since no third argument
            // is passed.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }

            // Each pair is compared through InspectionEncoderSetup.Equals, which checks both the
            // axis and the encoder identifier.
            var otherInspectEncoder = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectEncoder = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return otherInspectEncoder.SequenceEqual(inspectEncoder);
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
