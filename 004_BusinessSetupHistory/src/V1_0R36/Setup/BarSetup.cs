/*
 * Describes a bar specimen by radius, length, scan orientation and material, and compares two bars
 * field by field, with doubles compared within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class BarSetup : IEquatable<BarSetup>
    {
        public double Radius;
        public double Length;
        public ScanOrientation ScanOrientation;
        /// <summary>
        /// Initialized here, so a new bar starts with a default material rather than null.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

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
            // The static Equals call accepts a null Material on either side: two nulls match and
            // one null does not; otherwise MaterialSetup's Equals(object) decides.
            return (
                    (Equals(Material, other.Material) 
                    && Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) 
                    && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) 
                    && ScanOrientation == other.ScanOrientation)
                );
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
