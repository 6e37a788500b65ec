/*
 * Describes a bar by its material, radius, length and scan orientation, with value equality over
 * all four. Material goes through the static Equals, so two null materials match and a single null
 * material fails; the doubles match within 1e-14 and ScanOrientation must be identical.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// Starts as a new MaterialSetup, so a freshly built bar never holds a null material.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        public double Radius;

        public double Length;

        public ScanOrientation ScanOrientation;

        #region Equality and hashing

        public bool Equals(BarSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return
                Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Radius, other.Radius, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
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

        #endregion
    }
}
