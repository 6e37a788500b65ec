/*
 * Defines weld geometry: a section holding a single height, and a weld made of a material, a type,
 * a symmetry, an offset and four sections, three of them angular. Equality is by value,
 * approximate with a 1E-14 tolerance argument for the doubles and through static object.Equals for
 * the nested setups. Every nested field starts as a new instance, so a newly constructed weld has
 * no null material or section.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Height is the only field, so this one comparison is the whole equality.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() => 0;
    }

    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;

        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For each nested field, static object.Equals returns true for two nulls and false for
            // one, and otherwise calls the field's Equals(object).
            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1E-14) &&
                   Equals(Fill, other.Fill) &&
                   Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            // The `as` cast yields null for other types, which the typed Equals rejects.
            return Equals(other as WeldSetup);
        }

        // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
        public override int GetHashCode() => unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
    }
}
