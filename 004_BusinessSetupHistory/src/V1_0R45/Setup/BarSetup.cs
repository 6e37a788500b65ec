using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Cylindrical bar specimen, described by its material, radius, length and scan orientation.
    /// </summary>
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        ///     Gets or sets the material of the cylinder
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        ///     Gets or sets the radius of the cylinder.
        /// </summary>
        public double Radius;

        /// <summary>
        ///     Gets or sets the length of the cylinder
        /// </summary>
        public double Length;

        /// <summary>
        ///     Gets or sets the orientation of the scan movement
        /// </summary>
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

            // Static Equals lets Material be null on either side, and null is equal only to null.
            // Otherwise MaterialSetup's own Equals decides. Radius and length match within
            // BusinessSetup.DoublePrecision, and the orientation must match exactly.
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
