/*
 * Holds the height of one weld section and treats two sections as equal when their heights agree
 * within 1e-14.
 */
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <summary>
        /// The as cast turns any argument that is not a WeldSectionSetup into null, so the typed
        /// Equals returns false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as WeldSectionSetup);
        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() => 0;
    }
}
