/*
 * Describes a plate by material, thickness, length, width, an optional weld and its counterbores,
 * with value equality in which doubles match within BusinessSetup.DoublePrecision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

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

            // Material and Weld go through the static Equals, so two nulls match. Counterbores is
            // compared in order, so reordered lists differ.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Only the counterbore count is hashed, since it is compared exactly; a null list
            // hashes to 0.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
