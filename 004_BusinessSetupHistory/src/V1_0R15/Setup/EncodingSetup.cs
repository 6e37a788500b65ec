/*
 * Groups the encoder definitions, the axis-to-encoder assignments and the inspection type, and
 * compares two groupings regardless of list order.
 */
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;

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

            // Both lists are sorted by Identifier before comparing, so identifiers [2, 1] and [1,
            // 2] match. OrderBy is stable, so entries sharing an Identifier keep their list order
            // and must line up pairwise. Elements compare through EncoderSetup.Equals.
            if (!this.EncoderSetups.OrderBy(e => e.Identifier)
                .SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier)))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // The assignments are likewise sorted, by Axis, before the element-by-element
            // comparison.
            return this.InspectionEncoderSetups.OrderBy(i => i.Axis)
                .SequenceEqual(other.InspectionEncoderSetups.OrderBy(i => i.Axis));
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
