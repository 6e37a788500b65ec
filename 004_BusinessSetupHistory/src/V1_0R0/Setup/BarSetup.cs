/*
 * Bar specimen: its material, radius and length, and the scan orientation. Radius and length
 * compare within BusinessSetup.DoublePrecision, the material through its own Equals and the
 * orientation exactly.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// Starts as a new MaterialSetup, so a fresh bar compares its material by value rather than
        /// as null; static Equals still handles a null assigned later.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public Enums.ScanOrientation ScanOrientation;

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
