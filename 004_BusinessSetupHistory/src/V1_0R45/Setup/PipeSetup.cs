/*
 * Describes a pipe part: radii, length, angular opening, scan orientation, material, counterbores
 * and an optional weld. Equals compares the material first, then the dimensions with a tolerance,
 * then the weld and the ordered counterbore list. The hash uses only orientation and counterbore
 * count, both of which Equals matches exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class PipeSetup : IEquatable<PipeSetup>
    {
        [XmlAttribute]
        public double InnerRadius;

        [XmlAttribute]
        public double OuterRadius;

        [XmlAttribute]
        public double Length;

        [XmlAttribute]
        public double AngularOpening;

        [XmlAttribute]
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Initialized non-null, but Equals goes through static object.Equals, so two null
        /// materials still compare equal and one null does not.
        /// </summary>
        public MaterialSetup Material=new MaterialSetup();

        /// <summary>
        /// Equals passes this to SequenceEqual, which throws on a null list and compares entries in
        /// order using CounterboreSetup.Equals.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public WeldSetup Weld;

        public bool Equals(PipeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(this.Material, other.Material)
                && Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius)
                && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius) 
                && Comparison.AreApproximatelyEqual(Length, other.Length) 
                && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening)
                && ScanOrientation == other.ScanOrientation 
                && Equals(Weld, other.Weld) 
                && this.Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // An orientation value of 1 with two counterbores gives 397 ^ 2 = 399.
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
