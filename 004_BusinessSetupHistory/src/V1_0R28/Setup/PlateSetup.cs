/*
 * Describes a plate specimen by material, thickness, length, width, an optional weld and its
 * counterbores, with tolerant value equality. Its hash is only the counterbore count, which equal
 * plates share because SequenceEqual needs equal lengths.
 */
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;

        public double Length;

        public double Width;

        public WeldSetup Weld;

        public System.Collections.Generic.List<CounterboreSetup> Counterbores = new System.Collections.Generic.List<CounterboreSetup>();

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

            // Weld may be null on both sides and still match, since static object.Equals treats
            // two nulls as equal. Counterbores must be non-null on both sides, or SequenceEqual
            // throws ArgumentNullException.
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
