/*
 * Describes a bar by radius, length, scan orientation and a nested material setup, and gives value
 * equality across all four: the material through its own Equals, the two doubles approximately
 * with tolerance 1e-14, and the orientation exactly.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public double Radius;
        public double Length;
        public Enums.ScanOrientation ScanOrientation;
        
        public MaterialSetup Material = new MaterialSetup();

        #region Equals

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

            // The static object.Equals treats two null materials as equal and a single null as
            // unequal, and otherwise defers to the Equals override of the material; the
            // orientation is only checked once the material and both doubles match.
            if (Equals(Material, other.Material)
                && Comparison.AreApproximatelyEqual(Radius, other.Radius, 1e-14)
                && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14))
            {
                return ScanOrientation == other.ScanOrientation;
            }

            return false;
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
