/*
 * Describes a weld section by its height only. Two sections are equal when their heights agree
 * within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;
        #region IEquatable

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }
        /// <summary>
        /// Arguments that are not a WeldSectionSetup become null through as, so they compare
        /// unequal.
        /// </summary>
        public override bool Equals(object other) { return Equals(other as WeldSectionSetup); }
        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() { return 0; }
        #endregion
    }
}
