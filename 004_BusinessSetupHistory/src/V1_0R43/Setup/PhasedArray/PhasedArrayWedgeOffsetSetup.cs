/*
 * Holds a wedge's primary, secondary and tertiary offsets and compares them approximately.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
	public class PhasedArrayWedgeOffsetSetup: IEquatable<PhasedArrayWedgeOffsetSetup>
	{
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // All three use the two-argument AreApproximatelyEqual overload, not the explicit
            // 1e-14 that the wedge setups pass for their own doubles.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }
		public override bool Equals(object obj)
        {
            var offsetSetup = obj as PhasedArrayWedgeOffsetSetup;
            // A null or another type becomes null via as and gives false.
            return offsetSetup != null && Equals(offsetSetup);
        }

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
