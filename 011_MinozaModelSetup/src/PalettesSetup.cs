/*
 * Holds eight palettes, one for each display kind such as amplitude, position, TOFD, TFM and
 * coupling check. Each palette is made of ordered main and special color string lists.
 * PalettesSetup compares and clones palette by palette, while PaletteSetup compares its two lists
 * in order and clones them into new lists. Every field starts as a new empty instance, so two
 * freshly built setups compare equal.
 */
using BaseUtil.Net.Collections;
using System;
using System.Linq;

namespace Minoza.Model.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        public PaletteSetup AmplitudePalettes = new PaletteSetup();
        public PaletteSetup PositionPalettes = new PaletteSetup();
        public PaletteSetup TofdPalettes = new PaletteSetup();
        public PaletteSetup TFMZoneOfInfluencePalettes = new PaletteSetup();
        public PaletteSetup TFMAmplitudePalettes = new PaletteSetup();
        public PaletteSetup TfmPhaseCoherencePalettes = new PaletteSetup();
        public PaletteSetup TfmPciWhiteNoiseFilteringPalettes = new PaletteSetup();
        public PaletteSetup CouplingCheckPalettes = new PaletteSetup();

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

            // The static object.Equals treats two null palettes as equal and one null as unequal;
            // otherwise it calls PaletteSetup's Equals(object), which forwards to the typed
            // overload. The checks run in a different order from the declarations, but all eight
            // palettes are compared.
            return (Equals(AmplitudePalettes, other.AmplitudePalettes) &&
                Equals(PositionPalettes, other.PositionPalettes) &&
                Equals(TofdPalettes, other.TofdPalettes) &&
                Equals(TFMAmplitudePalettes, other.TFMAmplitudePalettes) &&
                Equals(CouplingCheckPalettes, other.CouplingCheckPalettes) &&
                Equals(TFMZoneOfInfluencePalettes, other.TFMZoneOfInfluencePalettes) &&
                Equals(TfmPhaseCoherencePalettes, other.TfmPhaseCoherencePalettes) &&
                Equals(TfmPciWhiteNoiseFilteringPalettes, other.TfmPciWhiteNoiseFilteringPalettes));
        }

        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PalettesSetup Clone()
        {
            // Each palette is cloned, so the copy shares no PaletteSetup or color list with the
            // original.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Clone(),
                PositionPalettes = PositionPalettes.Clone(),
                TofdPalettes = TofdPalettes.Clone(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Clone(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Clone(),
                TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Clone(),
                TfmPciWhiteNoiseFilteringPalettes = TfmPciWhiteNoiseFilteringPalettes.Clone(),
                CouplingCheckPalettes = CouplingCheckPalettes.Clone()
            };
        }
    }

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

            // Colors are compared position by position with ordinal string equality, so ["a", "b"]
            // and ["b", "a"] differ, and both lists must match.
            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public PaletteSetup Clone()
        {
            // new List<string>(source) copies the elements into a new list, and strings are
            // immutable, so later edits to either list never show in the other.
            return new PaletteSetup
            {
                MainColors = new System.Collections.Generic.List<string>(MainColors),
                SpecialColors = new System.Collections.Generic.List<string>(SpecialColors)
            };
        }

        public System.Collections.Generic.List<string> MainColors = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> SpecialColors = new System.Collections.Generic.List<string>();
    }
}
