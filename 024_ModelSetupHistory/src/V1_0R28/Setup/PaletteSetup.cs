/*
 * Holds a palette as two ordered lists of color strings, compares them element by element in
 * order, and copies both lists on Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        /// <summary>
        /// Both lists start empty rather than null; Equals and GetHashCode dereference them, so
        /// setting either to null makes those calls throw.
        /// </summary>
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        /// <inheritdoc />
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

            return MainColors.SequenceEqual(other.MainColors) &&
                   SpecialColors.SequenceEqual(other.SpecialColors);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so 2 main and 1 special color give 794 ^ 1 = 795;
            // lists of the same lengths but different colors share a hash.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        ///     Clone the <see cref="PaletteSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public PaletteSetup Clone()
        {
            // Strings are immutable, so new lists holding the same strings give a fully
            // independent copy.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
