/*
 * Describes one counterbore by its type and its slope offset, width and height. Equals compares
 * the type exactly and the three slope values within BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Calibration;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class CounterboreSetup:System.IEquatable<CounterboreSetup>        
    {
        public CounterboreType Type;

        public double SlopeOffset;

        public double SlopeWidth;

        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        #region Object overrides

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes only Type, which Equals compares exactly, so counterbores that Equals reports
            // equal get the same hash. PipeSetup and PlateSetup compare lists of these in order.
            return Type.GetHashCode();
        }

        #endregion

        
    }
}
