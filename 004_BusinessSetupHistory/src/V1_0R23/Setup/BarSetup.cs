/*
 * Describes a bar specimen by material, radius, length and scan orientation. Two bars are equal
 * when their materials are equal, both doubles agree within BusinessSetup.DoublePrecision and
 * their orientations match.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// Starts as a new MaterialSetup; Equals goes through static object.Equals, so a null
        /// Material on both sides still compares equal.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public Enums.ScanOrientation ScanOrientation;

        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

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
