/*
 * Three wedge offsets compared pairwise through the library's approximate equality. The object
 * overload casts with as, so null or another type yields false.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R24.Setup.Conventional
{
	public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(ConventionalWedgeOffsetSetup other)
        {
	        if (ReferenceEquals(other, null)) return false;
	        if (ReferenceEquals(this, other)) return true;
	        // All three pairs must pass; Primary is tested first, and a failure there skips the
	        // other two tests.
	        return Comparison.AreApproximatelyEqual(Primary, other.Primary)
	               && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
	               && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object other)
        {
	        return Equals(other as ConventionalWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }
    }
}
