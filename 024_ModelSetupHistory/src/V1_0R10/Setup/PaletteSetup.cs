/*
 * Holds the main and special color strings of one palette, compared in order, hashed by list sizes
 * and copied into new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for palette setup.
    /// </summary>
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        /// <summary>
        /// Main part of a color palette.
        /// </summary>
        public List<string> MainColors = new List<string>();

        /// <summary>
        /// Special part of a color palette.
        /// </summary>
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

            // Both lists are read directly, so neither may be null on either side; strings are
            // compared in order with ordinal equality.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so 3 main and 2 special colors give (3 * 397)
            // ^ 2 = 1191 ^ 2 = 1189.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists mean that adding or removing colors in the copy leaves the original's
            // lists unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors),
            };
        }
    }
}
