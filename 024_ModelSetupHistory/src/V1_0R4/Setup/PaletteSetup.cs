using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup class that contains a list of colors for the Main Palette (GoodSignal, LowSignal, Out of Sync and SignalLost) and
    /// a list of indication colors that can be changes for the Special Palette (PeakMemory, HiddenGates, Weld, Inspect)
    /// </summary>
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        /// <summary>
        /// Both lists start empty, so Equals and Clone work on a new instance without extra null
        /// checks.
        /// </summary>
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Colors are compared in order with ordinal string equality, so the same colors
            // reordered count as a different palette.
            return MainColors.SequenceEqual(other.MainColors)
                   && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // New lists give the copy its own collections. The strings are immutable, so sharing
            // the elements is enough.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }
}
