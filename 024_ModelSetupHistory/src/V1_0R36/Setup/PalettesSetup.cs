/*
 * Groups eight color palettes, one per display kind named by each field, and compares and copies
 * them palette by palette. Equality and Clone both walk all eight fields, so a new palette field
 * has to be added to each of them before it takes part.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup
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

            // Inside this class the two-argument Equals is the static object.Equals. Two null
            // palettes count as equal, one null counts as unequal, and otherwise
            // PaletteSetup.Equals decides. The chain stops at the first palette that differs, and
            // its order does not follow the field order.
            return
                Equals(AmplitudePalettes, other.AmplitudePalettes)
                && Equals(PositionPalettes, other.PositionPalettes)
                && Equals(TofdPalettes, other.TofdPalettes)
                && Equals(TFMAmplitudePalettes, other.TFMAmplitudePalettes)
                && Equals(CouplingCheckPalettes, other.CouplingCheckPalettes)
                && Equals(TFMZoneOfInfluencePalettes, other.TFMZoneOfInfluencePalettes)
                && Equals(TfmPhaseCoherencePalettes, other.TfmPhaseCoherencePalettes)
                && Equals(TfmPciWhiteNoiseFilteringPalettes, other.TfmPciWhiteNoiseFilteringPalettes);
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
            // Every palette is cloned, so the copy owns its own color lists, and a null palette
            // field makes Clone throw a NullReferenceException.
            return new PalettesSetup()
            {
                AmplitudePalettes = AmplitudePalettes.Clone(),
                PositionPalettes = PositionPalettes.Clone(),
                TofdPalettes = TofdPalettes.Clone(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Clone(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Clone(),
                TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Clone(),
                TfmPciWhiteNoiseFilteringPalettes = TfmPciWhiteNoiseFilteringPalettes.Clone(),
                CouplingCheckPalettes = CouplingCheckPalettes.Clone(),
            };
        }
    }
}
