using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Pipe specimen setup.
    /// </summary>
    public class PipeSetup : System.IEquatable<PipeSetup>
    {
        /// <summary>
        /// Pipe inside radius.
        /// </summary>
        public double InnerRadius;

        /// <summary>
        /// Pipe outside radius.
        /// </summary>
        public double OuterRadius;

        /// <summary>
        /// Pipe length.
        /// </summary>
        public double Length;

        /// <summary>
        /// Angular opening.
        /// </summary>
        public double AngularOpening;

        /// <summary>
        /// Scan orientation. This affects how the points in the result object are made available.
        /// If <see cref="ScanOrientation"/> = <see cref="ScanOrientation.Default"/> then every point in a scan line (of a pipe-wave scan), 
        /// followed by each point in a encoder 1 line (of a spin scan). Each line having <see cref="SpecimenSetup.ScanResolution"/> points). 
        /// If <see cref="ScanOrientation"/> = <see cref="ScanOrientation.Swapped"/> then every point in a encoder 1 line (of a scan), 
        /// followed by each point in a pipe-wave line (of a spin scan).
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Gets or set the material setup.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Gets or sets the counterbore setup.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public WeldSetup Weld;

        /// <summary>
        /// Material and Weld go through the static object.Equals, so null on both sides is equal
        /// and null on one side is not. The four dimensions are compared within
        /// BusinessSetup.DoublePrecision, and ScanOrientation must match exactly. Counterbores are
        /// compared in list order, so the same counterbores in a different order make the pipes
        /// unequal.
        /// </summary>
        public bool Equals(PipeSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, BusinessSetup.DoublePrecision) && 
                         ScanOrientation == other.ScanOrientation &&
                         Equals(Weld, other.Weld) &&
                         Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other) { return Equals(other as PipeSetup); }
        public override int GetHashCode() { return unchecked((ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count)); }
    }
}
