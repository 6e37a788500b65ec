/*
 * Groups eight palettes, one each for amplitude, position, TOFD, several TFM variants and coupling
 * check. All eight are compared, and each is cloned when copied.
 */
using System;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class PalettesSetup: IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Every palette starts non-null. Clone calls Clone on each without a null check, so a null
        /// palette makes it throw NullReferenceException.
        /// </summary>
        public PaletteSetup AmplitudePalettes = new PaletteSetup();
        public PaletteSetup PositionPalettes = new PaletteSetup();
        public PaletteSetup TofdPalettes = new PaletteSetup();
        public PaletteSetup TFMZoneOfInfluencePalettes = new PaletteSetup();
        public PaletteSetup TFMAmplitudePalettes = new PaletteSetup();
        public PaletteSetup TfmPhaseCoherencePalettes = new PaletteSetup();
        public PaletteSetup TfmPciWhiteNoiseFilteringPalettes = new PaletteSetup();
        public PaletteSetup CouplingCheckPalettes = new PaletteSetup();

        #region EqualityComparison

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

            // These two-argument calls resolve to the static object.Equals, which is true for two
            // nulls, false for one null and otherwise dispatches to PaletteSetup.Equals(object).
            // The comparison order differs from the field order but covers all eight.
            return Equals(AmplitudePalettes, other.AmplitudePalettes) &&
                   Equals(PositionPalettes, other.PositionPalettes) &&
                   Equals(TofdPalettes, other.TofdPalettes) &&
                   Equals(TFMAmplitudePalettes, other.TFMAmplitudePalettes) &&
                   Equals(CouplingCheckPalettes, other.CouplingCheckPalettes) &&
                   Equals(TFMZoneOfInfluencePalettes, other.TFMZoneOfInfluencePalettes) &&
                   Equals(TfmPhaseCoherencePalettes, other.TfmPhaseCoherencePalettes) &&
                   Equals(TfmPciWhiteNoiseFilteringPalettes, other.TfmPciWhiteNoiseFilteringPalettes);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public PalettesSetup Clone()
        {
            // Each palette's color lists are copied, so no list is shared between the original and
            // the copy.
            return new PalettesSetup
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
