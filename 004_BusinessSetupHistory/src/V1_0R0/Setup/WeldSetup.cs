/*
 * Describes a weld by material, type, symmetry, offset and four section shapes, and compares them
 * field by field with tolerance on the offset.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        /// <summary>
        /// Unlike the other three sections this uses WeldSectionSetup, whose Equals compares Height
        /// within tolerance.
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static object.Equals lets null members on both sides count as equal, though all five
            // start as new objects.
            return Equals(Material, other.Material)
                   && WeldType == other.WeldType
                   && WeldSymmetry == other.WeldSymmetry
                   && Comparison.AreApproximatelyEqual(Offset, other.Offset)
                   && Equals(Fill, other.Fill)
                   && Equals(HotPass, other.HotPass)
                   && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                   && Equals(Root, other.Root);
        }

        public override bool Equals(object other) => Equals(other as WeldSetup);

        /// <summary>
        /// Only the two exactly compared enums feed the hash, so instances equal within tolerance
        /// still share it.
        /// </summary>
        public override int GetHashCode() => (WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode();
    }
}
