using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    /// <summary>
    /// A weld section described by height alone.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
                return false;

            // Height is compared with a tolerance.
            return ReferenceEquals(this, other) || Comparison.AreApproximatelyEqual(Height, other.Height);
        }

        public override bool Equals(object other) => Equals(other as WeldSectionSetup);

        // Equality uses a tolerance on a mutable field, so all instances share one hash.
        public override int GetHashCode() => 0;
    }
}
