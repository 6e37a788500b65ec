/*
 * Describes a pipe specimen: material, inner and outer radius, length, angular opening,
 * counterbores, scan orientation and an optional weld. Its value equality hands the nested parts
 * to their own Equals methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public BusinessSetupHistory.V1_0R35.Setup.Enums.ScanOrientation ScanOrientation;
        public WeldSetup Weld;

        public bool Equals(PipeSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The static object.Equals treats two null materials or two null welds as equal, and
            // otherwise calls their own Equals. Counterbores must match in the same order.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 1e-14) &&
                   ScanOrientation == other.ScanOrientation &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            // Only the counterbore count and the scan orientation are hashed, since both are
            // compared exactly. Two counterbores give 2*397 = 794 before the XOR.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }
}
