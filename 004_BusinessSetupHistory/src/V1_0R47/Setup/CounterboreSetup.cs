using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Represents a counter bore setup of usernote stuff
    /// </summary>
    public class CounterboreSetup : System.IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        
        /// <summary>
        /// <para></para>
        /// [0.0 to 5000.0] Off-set between the usenote origin position and the part and the counterbore <para></para>
        /// </summary>
        public double SlopeOffset;
        
        /// <summary>
        /// <para></para>
        /// [0.0 to 5000.0] Distance between the SlopeOffsets and the end of the counterbore. <para></para>
        /// </summary>
        public double SlopeWidth;

        /// <summary>
        /// <para></para>
        /// [0.0 to 500.0] counterbore thickness when SlopeWidth reaches its maximal value. <para></para>
        /// </summary>
        public double SlopeHeight;
        
        /// <summary>
        /// Two counterbores are equal when the type matches and the three slope values agree within
        /// 1e-14 as Comparison measures it. A null argument gives false.
        /// </summary>
        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type && 
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 0.00000000000001);
        }

        /// <summary>
        /// Anything that is not a CounterboreSetup compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
