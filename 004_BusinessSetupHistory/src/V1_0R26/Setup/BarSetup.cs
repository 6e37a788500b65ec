/*
 * Describes a bar by material, radius, length and scan orientation. Equality combines the
 * material's own equality, approximate comparison of radius and length at
 * BusinessSetup.DoublePrecision, and an exact enum match.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals lets two null materials match and fails when only one side is
            // null; otherwise it calls Material's own Equals.
            return Equals(Material, other.Material) &&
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
