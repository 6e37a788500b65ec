/*
 * Describes a bar specimen by its material, radius, length and scan orientation, and compares two
 * bars by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals returns true when both materials are null or the same
            // object, false when only one is null, and otherwise calls MaterialSetup's own Equals;
            // radius and length use the shared DoublePrecision tolerance and the orientation enum
            // must match exactly.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   ScanOrientation == other.ScanOrientation;
        }
        public override bool Equals(Object other)
        {
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Initialized so that a newly built bar starts with a material object to compare and
        /// serialize.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public Enums.ScanOrientation ScanOrientation;
    }
}
