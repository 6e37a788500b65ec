/*
 * Holds the height of one weld section and compares it within 1E-14.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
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

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()    
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
