/*
 * Describes a plate specimen: its material, thickness, length, width, an optional weld and a list
 * of counterbores. Equality checks the dimensions within 1E-14 and delegates to the nested setups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class PlateSetup : IEquatable<PlateSetup>
	{
		public MaterialSetup Material = new MaterialSetup();

		public double Thickness;

		public double Length;

		public double Width;

		public WeldSetup Weld;

		public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
		
		[SuppressMessage("ReSharper", "ArrangeMethodOrOperatorBody")]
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

            // The static object.Equals lets a null weld match only another null weld. Counterbores
            // must match one for one in the same order.
            return Equals(Material, other.Material)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1E-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()    
        {
            // Equal plates always have counterbore lists of the same length, because SequenceEqual
            // checks length. That makes the count a valid hash, although every plate with the same
            // number of counterbores shares one bucket.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
