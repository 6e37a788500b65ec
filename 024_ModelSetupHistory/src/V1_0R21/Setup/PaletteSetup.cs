/*
 * Stores a palette as two ordered lists of color strings, main and special. Equals compares both
 * lists item by item with ordinal string equality. Clone builds new lists that hold the same
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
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

            return MainColors.SequenceEqual(other.MainColors)
                   && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this is (MainColors.Count * 397) ^
            // SpecialColors.Count. For example, 3 main and 2 special colors give 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
