/*
 * Groups the encoders, the inspection type, the per-axis encoder assignments and the clicker reset
 * positions, and compares two encodings without regard to list order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class EncodingSetup : System.IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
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

            // Both encoder lists are sorted by Identifier before pairing, so encoders 2 then 1
            // equal encoders 1 then 2. OrderBy is stable, so entries with the same Identifier keep
            // their list order.
            if (!EncoderSetups.OrderBy(e => e.Identifier).SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier)))
            {
                return false;
            }
            if (InspectionType != other.InspectionType)
            {
                return false;
            }
            // The clicker positions pass no tolerance and so use the default of
            // Comparison.AreApproximatelyEqual.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }

            // The axis assignments are also sorted, by Axis, before being compared pair by pair.
            return InspectionEncoderSetups.OrderBy(i => i.Axis)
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
