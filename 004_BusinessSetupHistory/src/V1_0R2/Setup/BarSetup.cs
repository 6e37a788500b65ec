/*
 * Holds a bar specimen's material, radius, length and scan orientation as public fields for XML
 * serialization, and gives them value equality over all four. Equals rejects null, accepts the
 * same reference, then compares the material through object.Equals, the two doubles within 1e-14
 * and the orientation exactly.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create bar setup element
    /// </summary>
    public class BarSetup : IEquatable<BarSetup>
    {
        #region Fields (Serialized)
        public MaterialSetup Material = new MaterialSetup();
        public double Radius;
        public double Length;
        public Enums.ScanOrientation ScanOrientation;
        #endregion

        #region IEquatable implementation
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
            // object.Equals lets two null materials count as equal before MaterialSetup.Equals is
            // reached, and a single null material makes the bars unequal; Radius and Length use a
            // fixed 1e-14 tolerance.
            return
                object.Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Radius, other.Radius, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                ScanOrientation.Equals(other.ScanOrientation);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BarSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion
    }
}
