using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describe a pipe counterbore setup.
    /// </summary>
    public class CounterboreSetup : System.IEquatable<CounterboreSetup>
    {
        /// <summary>
        /// Get the counterbore type.
        /// </summary>
        public CounterboreType Type;

        /// <summary>
        /// Offset of the counterbore from the bottom of the part(mm)
        /// </summary>
        public double SlopeOffset;

        /// <summary>
        /// The base of the slope of the counterbore(mm)
        /// </summary>
        public double SlopeWidth;

        /// <summary>
        /// The height of the slope between the main body and the counterbore bottom surface(mm)
        /// </summary>
        public double SlopeHeight;

        /// <inheritdoc />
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

            // The counterbore type must match exactly. Offset, width and height each use the
            // shared absolute tolerance, so a difference of one micrometre (0.001 mm) already
            // makes two counterbores unequal.
            return Type == other.Type && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision)
                                      && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision)
                                      && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null here, and the typed overload then
            // returns false.
            return Equals(other as CounterboreSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
