/*
 * Describes a bar specimen by material, radius, length and scan orientation. Equality passes the
 * material comparison on to MaterialSetup and applies BusinessSetup.DoublePrecision to radius and
 * length.
 */
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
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

            // Material goes through static object.Equals, so two null materials count as equal,
            // and a null on one side gives false without calling MaterialSetup.Equals.
            return Equals(Material, other.Material) && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) && ScanOrientation == other.ScanOrientation;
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
