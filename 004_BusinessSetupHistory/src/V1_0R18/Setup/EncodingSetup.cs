/*
 * Groups the encoders, the assignment of encoders to inspection axes, the inspection type and the
 * clicker reset positions. Equals sorts both lists before comparing them, so their order does not
 * matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

			// Sorting by Identifier makes encoders [2, 1] equal [1, 2]. OrderBy is stable, so
			// encoders that share an Identifier keep their list order and must match in that
			// order.
			var orderedEncoders = EncoderSetups.OrderBy(e => e.Identifier);
			var orderedOtherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!orderedEncoders.SequenceEqual(orderedOtherEncoders))
				return false;

            if (InspectionType != other.InspectionType)
                return false;

		    // The clicker positions use the helper's default tolerance, not
		    // BusinessSetup.DoublePrecision.
		    if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
		        return false;

		    if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
		        return false;

            // Inspection encoders are sorted by Axis in the same way, so their comparison also
            // ignores list order.
            var orderedInspectionEncoders = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var orderedOtherInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!orderedInspectionEncoders.SequenceEqual(orderedOtherInspectionEncoders))
                return false;

            return true;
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
