/*
 * Describes a plate part by thickness, length and width, with a material, counterbores and an
 * optional weld. Equals compares them like the pipe setup, but without the radial fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class PlateSetup : IEquatable<PlateSetup>
    {
        [XmlAttribute]
        public double Thickness;

        [XmlAttribute]
        public double Length;

        [XmlAttribute]
        public double Width;

        public MaterialSetup Material=new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public WeldSetup Weld;
       
        public bool Equals(PlateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and Weld go through static object.Equals, so a null matches only a null.
            // The counterbores must match in count and in order.
            return Equals(this.Material, other.Material)
                && Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
                && Comparison.AreApproximatelyEqual(Length, other.Length)
                && Comparison.AreApproximatelyEqual(Width, other.Width) 
                && Equals(Weld, other.Weld) 
                && this.Counterbores.SequenceEqual(other.Counterbores);
        }
        
        public override bool Equals(object other)
        {
            return this.Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only exactly compared input used, so plates with the
            // same number of counterbores share a hash.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
