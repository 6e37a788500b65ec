/*
 * Holds a bar-shaped specimen (its material, radius, length and scan orientation) with value
 * equality, so it can take part when whole setups are compared.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R6.Setup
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

            // The static object.Equals returns true when both materials are null and false when
            // only one is; otherwise it defers to MaterialSetup's comparison. Radius and length
            // use the shared tolerance, while the orientation must match exactly.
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
