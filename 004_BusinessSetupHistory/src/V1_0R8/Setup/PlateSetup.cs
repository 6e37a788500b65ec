using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describes a plate.
    /// </summary>
    public class PlateSetup : System.IEquatable<PlateSetup>
    {
        /// <summary>
        /// Get the plate material.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Get the Thickness of plate(mm).
        /// </summary>
        public double Thickness;

        /// <summary>
        /// Get the length of plate(mm).
        /// </summary>
        public double Length;

        /// <summary>
        /// Get the plate width(mm).
        /// </summary>
        public double Width;

        /// <summary>
        /// Get the weld.
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Counterbores of this plate.
        /// </summary>
        public System.Collections.Generic.List<CounterboreSetup> Counterbores = new System.Collections.Generic.List<CounterboreSetup>();

        /// <inheritdoc />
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

            // Equality follows the same rules as for pipes: a missing weld equals only a missing
            // weld, and counterbores are compared position by position, so their order matters.
            // Thickness, length and width use the shared absolute tolerance in millimetres.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision)
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
