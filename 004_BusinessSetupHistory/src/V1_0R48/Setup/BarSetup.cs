/*
 * Holds one bar's material, radius, length and scan orientation, and compares two bars by value,
 * with Radius and Length matched within a tolerance rather than exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    /// <summary>
    /// Material is compared through the static Equals, so a null Material on both sides counts as
    /// equal. Radius and Length use BusinessSetup.DoublePrecision.
    /// </summary>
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

            // The checks short-circuit in order, so a Material mismatch skips the numeric ones.
            // ScanOrientation is an enum and must match exactly.
            return Equals(Material, other.Material) && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) && ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other)
        {
            // Null or a non-BarSetup becomes null through 'as', which the typed Equals answers
            // with false.
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
