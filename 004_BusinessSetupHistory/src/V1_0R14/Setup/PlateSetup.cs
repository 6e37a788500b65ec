/*
 * Describes a plate specimen by material, thickness, length, width, weld and counterbores. It is
 * compared the same way as PipeSetup.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Calibration;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class PlateSetup:System.IEquatable<PlateSetup>
    {
        #region Fields

        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;

        public double Length;

        public double Width;

        public WeldSetup Weld;

        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
    #endregion

        #region IEquatable Implement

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

            // Material and Weld use static object.Equals, so matching nulls count as equal.
            // Counterbores must match in the same order and length.
            return Equals(Material, other.Material) && Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision)
               && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
               && Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision)
               && Equals(Weld, other.Weld) && Counterbores.SequenceEqual(other.Counterbores);
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only input. Equals requires equal counts, so equal
            // plates get the same hash.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
        #endregion
    }
}
