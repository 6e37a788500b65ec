/*
 * Holds a bar specimen's material, radius, length and scan orientation, and compares two such
 * setups field by field. Radius and length only need to match within
 * BusinessSetup.DoublePrecision, not exactly.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public ScanOrientation ScanOrientation;

        /// <summary>
        ///     Overridden Equals method.
        /// </summary>
        /// <param name="other"> The bar fixture specimen setup to compare to. </param>
        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals treats two null materials as equal and a single null as
            // unequal, and otherwise defers to MaterialSetup's own comparison. The enum
            // orientation must match exactly.
            return Equals(Material, other.Material) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other)
        {
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
