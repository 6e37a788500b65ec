using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Bar specimen setup.
    /// </summary>
    public class BarSetup : System.IEquatable<BarSetup>
    {
        /// <summary>
        /// Bar radius.
        /// </summary>
        public double Radius;
        
        /// <summary>
        /// Bar length.
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the bar material.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Scan orientation. This affects how the points in the result object are made available.
        /// If <see cref="ScanOrientation"/> = <see cref="ScanOrientation.Default"/> then every point in a scan line (of a bar-wave scan), 
        /// followed by each point in a encoder 1 line. Each line having <see cref="SpecimenSetup.ScanResolution"/> points). 
        /// If <see cref="ScanOrientation"/> = <see cref="ScanOrientation.Swapped"/> then every point in a encoder 1 line (of a scan), 
        /// followed by each point in a bar wave line.
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Material goes through the static object.Equals, so two null materials are equal and one
        /// null material is not. Radius and Length are compared within
        /// BusinessSetup.DoublePrecision, and ScanOrientation must match exactly.
        /// </summary>
        public bool Equals(BarSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // ScanOrientation changes how result points are laid out, so two bars with the same
            // geometry but different orientations are not equal.
            return Equals(Material, other.Material) &&
                    Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                    ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other) { return Equals(other as BarSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
