/*
 * Holds two ordered lists of color strings. It gives them value equality, a hash based on the list
 * counts and an independent copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Colors are compared by string value and in order, so the same colors in a different
            // order make the palettes unequal.
            return MainColors.SequenceEqual(other.MainColors) &&
                SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this computes (MainColors.Count * 397) ^
            // SpecialColors.Count. For example, 2 and 3 colors give 794 ^ 3 = 793. Equal palettes
            // have equal counts and so share a hash.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists are made, so adding to or removing from the copy leaves this palette's
            // lists unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors),
            };
        }
    }
}
