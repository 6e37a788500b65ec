using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Counterbore setup.
    /// </summary>
    public class CounterboreSetup : System.IEquatable<CounterboreSetup>
    {
        /// <summary>
        /// Gets or sets the counterbore type.
        /// </summary>
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;

        /// <summary>
        /// Gets or sets the slope height for straight counterbores or groove height for exponential counterbores.
        /// </summary>
        public double SlopeHeight;

        /// <summary>
        /// Type must match exactly. SlopeOffset, SlopeWidth and SlopeHeight are compared within
        /// BusinessSetup.DoublePrecision. The order of counterbores within a list matters in the
        /// owning plate or pipe comparison.
        /// </summary>
        public bool Equals(CounterboreSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Type == other.Type &&
                Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) { return Equals(other as CounterboreSetup); }
        public override int GetHashCode() { return Type.GetHashCode(); }
    }
}
