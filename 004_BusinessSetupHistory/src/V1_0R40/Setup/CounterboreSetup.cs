/*
 * Describes a counterbore by its type and three slope dimensions, comparing Type exactly and the
 * slope values within the AreApproximatelyEqual default tolerance.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using Enums;
    using BaseUtil.Net.Math;

    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        #region Members

        public CounterboreType Type;

        public double SlopeOffset;

        public double SlopeWidth;

        public double SlopeHeight;
        #endregion Members

        #region IEquatable
        public bool Equals(CounterboreSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Type is tested first, so counterbores of different types differ whatever their
            // slopes. Slopes then pass only if each lies within tolerance of its counterpart.
            return this.Type == other.Type &&
              this.SlopeOffset.AreApproximatelyEqual(other.SlopeOffset) &&
              this.SlopeWidth.AreApproximatelyEqual(other.SlopeWidth) &&
              this.SlopeHeight.AreApproximatelyEqual(other.SlopeHeight);
        }

        public override bool Equals(object other)
        {
            // A null or an object of another type becomes null through as and compares false.
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// The hash comes from Type alone, the only field compared exactly.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        #endregion IEquatable
    }
}
