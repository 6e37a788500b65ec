/*
 * Groups the palettes for each display category (amplitude, position, TOFD, several TFM variants
 * and coupling check), each as an ordered list of PaletteSetup. Equals walks the eight lists in
 * declaration order and stops at the first mismatch. Clone deep-copies every entry through
 * PaletteSetup.Clone. GeneralDisplaySetup owns one instance and calls both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class PalettesSetup
        : System.IEquatable<PalettesSetup>
    {
        /// <summary>
        /// All eight lists start empty rather than null. Equals passes them to SequenceEqual and
        /// Clone calls Select on them, and both throw on null, so the lists must stay non-null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TfmPhaseCoherencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TfmPciWhiteNoiseFilteringPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each list is compared in order with PaletteSetup's equality, so two palettes swapped
            // between positions count as different. A difference in list length also fails.
            return System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.AmplitudePalettes, other.AmplitudePalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.PositionPalettes, other.PositionPalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.TofdPalettes, other.TofdPalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.TFMZoneOfInfluencePalettes, other.TFMZoneOfInfluencePalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.TFMAmplitudePalettes, other.TFMAmplitudePalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.TfmPhaseCoherencePalettes, other.TfmPhaseCoherencePalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.TfmPciWhiteNoiseFilteringPalettes, other.TfmPciWhiteNoiseFilteringPalettes) &&
                   System.Linq.Enumerable.SequenceEqual<PaletteSetup>(this.CouplingCheckPalettes, other.CouplingCheckPalettes);
        }

        /// <summary>
        /// The as cast turns an argument of any other type into null, which the typed Equals
        /// rejects.
        /// </summary>
        public override bool Equals(
            object other)
        {
            return this.Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A new list is built for every category, and each palette gets its own copied color
        /// lists, so editing the copy leaves this instance's palettes unchanged.
        /// </summary>
        public PalettesSetup Clone()
        {
            return new PalettesSetup
                {
                    AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                    PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                    TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                    TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                    TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                    TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Select(setup => setup.Clone()).ToList(),
                    TfmPciWhiteNoiseFilteringPalettes = TfmPciWhiteNoiseFilteringPalettes.Select(setup => setup.Clone()).ToList(),
                    CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList(),
                };
        }
    }
}
