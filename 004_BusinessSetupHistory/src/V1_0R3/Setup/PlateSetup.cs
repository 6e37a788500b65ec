/*
 * Describes a plate specimen by material, thickness, length, width, optional weld and
 * counterbores. Equality matches dimensions within BusinessSetup.DoublePrecision, compares
 * material and weld through their own Equals, and compares counterbores in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> PlateSetup reference. </param>
        public bool Equals(PlateSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals makes two null welds equal, and a null and a non-null weld
            // unequal, before delegating to the weld's own Equals.
            return Equals(Material, other.Material) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) &&
                Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // Only the counterbore count is hashed, and equal plates always share it because
            // SequenceEqual needs equal lengths.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
