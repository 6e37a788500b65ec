/*
 * Holds a palette as two ordered lists of color strings, main and special.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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

            // Both lists must match in the same order under ordinal string comparison.
            return MainColors.SequenceEqual(other.MainColors)
                   && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR. Example: 3 main and 2 special colors give
            // 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists are built, while the string entries are shared, which is harmless because
            // strings are immutable.
            return new PaletteSetup { MainColors = new List<string>(MainColors), SpecialColors = new List<string>(SpecialColors) };
        }
    }
}
