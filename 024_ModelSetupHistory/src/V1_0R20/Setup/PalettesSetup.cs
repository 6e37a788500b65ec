/*
 * Keeps six lists of PaletteSetup, one per display kind, so whole palette sets can be compared and
 * deep-copied. Equals runs SequenceEqual on each list, and that defers to PaletteSetup's own
 * equality for every item. Clone rebuilds each list through PaletteSetup.Clone, so every item must
 * be non-null when cloning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Color palettes for each kind of display.
    /// </summary>
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        #region Public Fields
        /// <summary>
        /// Every list starts empty rather than null. Equals and Clone call into each list without a
        /// null check, so a null assigned to any list makes both of them throw.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();

        /// <summary>
        /// Equals compares the lists in the order they are declared here, and because the checks
        /// are joined by &amp;&amp;, the first list that differs ends the comparison.
        /// </summary>
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();
        #endregion

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }
            // The same instance is equal without walking the six lists.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each list compares in order, so moving a palette to another index makes the setups
            // unequal.
            return
                AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
                TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
                CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
        }

        public override bool Equals(object other)
        {
            // Anything that is not a PalettesSetup becomes null here and so compares unequal.
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode(); //To disable "Overrides Add GetHashCode" warning
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public PalettesSetup Clone()
        {
            // Each palette is cloned, so the copy's color lists are separate from the original's.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList()
            };
        }
    }
}
