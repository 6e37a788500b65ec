/*
 * Describes a bar specimen by material, radius, length and scan orientation, and compares two bars
 * by value so larger setup comparisons can include it.
 */
using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// A new bar starts with a material object rather than null.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public ScanOrientation ScanOrientation;

        public bool Equals(BarSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals is object.Equals, which treats two null materials as equal
            // and one null as unequal before it calls MaterialSetup.Equals.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
