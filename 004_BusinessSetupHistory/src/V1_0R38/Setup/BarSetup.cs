using System;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Bar (cylinder) specimen configuration.
    /// </summary>
    public class BarSetup : IEquatable<BarSetup>
    {
        /// <summary>
        /// Material is compared with the static object.Equals, so two null materials count as equal
        /// and a single null one does not.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// [mm]
        /// </summary>
        public double Radius = 0;

        /// <summary>
        /// [mm]
        /// </summary>
        public double Length = 0;

        /// <summary>
        /// Defined if the scan or index is scanning the length.
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <summary>
        /// Equal needs the same Material, Radius and Length within DoublePrecision, and the same
        /// ScanOrientation.
        /// </summary>
        public bool Equals(BarSetup other)
        {
            if (other is null) return false;
            if (this == other) return true;

            return Equals(Material, other.Material)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision)
                && ScanOrientation == other.ScanOrientation;
        }

        public override bool Equals(object other) => Equals(other as BarSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
