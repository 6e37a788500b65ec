using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// One counterbore, held in the Counterbores lists of PipeSetup and PlateSetup.
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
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

            // Type must match exactly. The three slope dimensions match within DoublePrecision.
            return Type == other.Type &&
                SlopeOffset.AreApproximatelyEqual(other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                SlopeWidth.AreApproximatelyEqual(other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                SlopeHeight.AreApproximatelyEqual(other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the type
        /// </summary>
        public Enums.CounterboreType Type;

        /// <summary>
        /// Gets or sets the slope offset
        /// </summary>
        public double SlopeOffset;

        /// <summary>
        /// Gets or sets the slope width
        /// </summary>
        public double SlopeWidth;

        /// <summary>
        /// Gets or sets the slope height
        /// </summary>
        public double SlopeHeight;
    }
}
