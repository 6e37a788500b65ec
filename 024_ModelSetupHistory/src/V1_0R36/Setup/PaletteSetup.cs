/*
 * Keeps two ordered lists of color strings and compares, hashes and copies them as values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists must match item by item in the same order, and a null list makes
            // SequenceEqual throw.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so 2 main colors and 1 special color give 794
            // ^ 1 = 795. Only the counts matter, so equal palettes always agree.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists are built, so edits to the copy's lists leave the original's lists
            // untouched.
            return new PaletteSetup()
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
