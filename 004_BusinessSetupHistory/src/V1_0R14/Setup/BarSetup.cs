/*
 * Describes a bar specimen by radius, length, scan orientation and material, and compares two bars
 * by value. The material is compared through its own equality, radius and length through the
 * BusinessSetup.DoublePrecision comparison, and orientation exactly.
 */
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    /// <summary>
    /// The Business Setup definition of BarSetup.
    /// </summary>
    public class BarSetup : System.IEquatable<BarSetup>
    {
        #region Attributes/initialization
        public double Radius;
        public double Length;
        public ScanOrientation ScanOrientation;
        /// <summary>
        /// Starts as a new MaterialSetup, so a freshly built bar has a material. If it is later set
        /// to null, object.Equals in Equals treats two nulls as equal and null against a value as
        /// unequal.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        #endregion

        #region Interface Implementations: IEquatable<BarSetup>
        public bool Equals(BarSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            bool hasSameElements =
                object.Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                ScanOrientation == other.ScanOrientation;

            return hasSameElements;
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
