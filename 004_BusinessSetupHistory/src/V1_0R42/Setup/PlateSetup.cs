using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// Note: HOTPASS/FILL sizing is not compared because it becomes automatically available for CIVA ES calculations.
    /// Ex.: Net software version makes modifications to V1R42 specimen setup if applicable (for example BEAMBENDER case).
    /// </summary>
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
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Material and Weld go through static object.Equals, so two nulls match and a single
            // null does not. Thickness, Length and Width use 1e-14. Counterbores compare in list
            // order, and SequenceEqual throws if either list is null.
            return Equals(Material, other.Material)
                && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)
                && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                && Equals(Weld, other.Weld)
                && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
