/*
 * Describes a bar specimen by its material, radius, length and scan orientation, all compared by
 * value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // Material goes through the static object.Equals, which returns false when only one
            // side is null and otherwise calls MaterialSetup's own Equals; radius and length use a
            // 1e-14 tolerance.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Radius, other.Radius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other)
        {
            var p = other as BarSetup;
            // An argument of another type casts to null, and the typed overload then returns
            // false.
            return Equals(p);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
