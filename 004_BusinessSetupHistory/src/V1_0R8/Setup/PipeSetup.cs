using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describsee a <see cref="Specimen.Pipe"/>.
    /// </summary>
    public class PipeSetup : System.IEquatable<PipeSetup>
    {
        /// <summary>
        /// Get the pipe material.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Get the pipe inner radius(mm).
        /// </summary>
        public double InnerRadius;

        /// <summary>
        /// Get the pipe outer radius(mm).
        /// </summary>
        public double OuterRadius;

        /// <summary>
        /// Get the pipe length(mm).
        /// </summary>
        public double Length;

        /// <summary>
        /// Each angular-opening component should extend over the whole inspection length. (mm/deg)
        /// Currently unused.
        /// </summary>
        public double AngularOpening;

        /// <summary>
        /// Scan orientation.
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Get the weld.
        /// </summary>
        public WeldSetup Weld;

        /// <summary>
        /// Counterbores of this pipe.
        /// </summary>
        public System.Collections.Generic.List<CounterboreSetup> Counterbores = new System.Collections.Generic.List<CounterboreSetup>();

        /// <inheritdoc />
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

            // Material and Weld go through the static Equals, so two pipes without a weld are
            // equal, while a weld on only one side makes them unequal. AngularOpening takes part
            // like any other dimension. Counterbores are compared position by position, so the
            // same counterbores listed in another order make the pipes unequal.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision)
                   && ScanOrientation == other.ScanOrientation
                   && Equals(Weld, other.Weld)
                   && Counterbores.SequenceEqual(other.Counterbores);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
        }
    }
}
