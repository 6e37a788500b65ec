/*
 * Stores a palette as two ordered lists of color strings and compares them element by element in
 * order, so the same colors in another order count as different.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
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

            // Both lists must be non-null here, since SequenceEqual rejects a null source.
            return MainColors.SequenceEqual(other.MainColors) &&
                SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the two counts, so equal palettes, which have equal counts, always hash
            // alike.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            var paletteSetup = new PaletteSetup();
            // New lists let the clone be changed without touching this instance; the strings are
            // shared, and strings are immutable.
            paletteSetup.MainColors = new List<string>(MainColors);
            paletteSetup.SpecialColors = new List<string>(SpecialColors);

            return paletteSetup;
        }
    }
}
