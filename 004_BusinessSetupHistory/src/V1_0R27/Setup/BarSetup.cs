/*
 * Describes a bar specimen by material, radius, length and scan orientation, and compares two bars
 * field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Radius;
        public double Length;

        public ScanOrientation ScanOrientation;

        public bool Equals(BarSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The static Equals returns true when both materials are null and false when only one
            // is, before calling MaterialSetup's own Equals. Radius and length use the shared
            // tolerance.
            return
                Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other) => Equals(other as BarSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
