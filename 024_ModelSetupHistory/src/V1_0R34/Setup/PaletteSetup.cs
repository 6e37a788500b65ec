/*
 * Holds main and special colors as string lists, compares them in order, and copies them into new
 * lists in Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R34.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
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

            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Only the two counts feed the hash, and * binds before ^: with 4 main and 2 special
            // colors the result is 1588 ^ 2 = 1590.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists are enough here because strings are immutable, so changing either list in
            // the copy leaves the original unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }

        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();
    }
}
