/*
 * Describes a plate specimen: its material, counterbores, thickness, length, width and optional
 * weld. Equals compares the doubles within BusinessSetup.DoublePrecision, uses the Equals of the
 * material, weld and counterbores, and requires counterbores in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;

        public bool Equals(PlateSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Material and Weld go through static object.Equals, so two null welds match.
            // Thickness, Length and Width may each differ by up to 1.0e-14.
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
            // The hash is only the number of counterbores, or 0 for a null list. Equal plates have
            // equal counts, so they always share a hash.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
