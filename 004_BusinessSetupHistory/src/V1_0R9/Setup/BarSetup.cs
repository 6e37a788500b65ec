/*
 * Describes a bar specimen by its material, radius, length and scan orientation, and compares two
 * bars by value. The material uses its own equality, radius and length are compared within
 * BusinessSetup.DoublePrecision, and the orientation must match exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Radius;

        public double Length;

        public ScanOrientation ScanOrientation;

        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals treats two null materials as equal and returns false when only one of
            // them is null.
            return object.Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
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
