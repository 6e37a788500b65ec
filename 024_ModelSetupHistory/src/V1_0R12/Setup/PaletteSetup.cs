/*
 * Holds a palette as two ordered lists of color strings, main and special. Equals compares them in
 * order, GetHashCode uses the two counts, and Clone copies them into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Colors must match in order with case-sensitive string equality, and both lists must
            // be non-null.
            return MainColors.SequenceEqual(other.MainColors) &&
                   SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // * binds tighter than ^, so 3 main and 2 special colors give (3*397) ^ 2 = 1191 ^ 2 =
            // 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // The new lists hold the same immutable strings, so adding or removing colors in one
            // palette leaves the other unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors),
            };
        }
    }
}
