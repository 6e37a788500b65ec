/*
 * Groups seven ordered lists of palettes, one per palette kind, and gives them a deep Equals and
 * Clone. Equals walks the lists in a fixed order and stops at the first pair that differs; each
 * pair is checked with SequenceEqual, which matches element counts and calls PaletteSetup.Equals
 * at each position in turn. Clone builds a fresh list for each kind from PaletteSetup.Clone, so no
 * palette or color list is shared with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Every list starts empty rather than null; Equals and Clone dereference all seven, so a
        /// null list makes them throw.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TfmPhaseCoherencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        /// <inheritdoc />
        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Positions are matched one to one, so a list holding palettes P then Q is unequal to
            // one holding Q then P.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
                   TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
                   TfmPhaseCoherencePalettes.SequenceEqual(other.TfmPhaseCoherencePalettes) &&
                   CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Clone the <see cref="PalettesSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public PalettesSetup Clone()
        {
            // A null entry inside any list makes this throw when setup.Clone() is called on it.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList()
            };
        }
    }
}
