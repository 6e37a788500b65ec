/*
 * Holds primary, secondary and tertiary wedge offsets and compares them within a 1e-14 tolerance.
 * ConventionalWedgeSetup.Equals relies on this comparison through its Offset field.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;

        /// <summary>
        /// Secondary offset
        /// </summary>
        public double Secondary;

        public double Tertiary;

        #region Implementation of IEquatable<ConventionalWedgeOffsetSetup>

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three offsets must match, and the first that differs ends the check. For
            // example, an equal Primary with a Secondary off by 0.5 returns false without reading
            // Tertiary.
            return
                Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
