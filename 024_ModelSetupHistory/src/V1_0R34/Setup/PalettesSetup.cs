/*
 * Groups eight PaletteSetup instances, one per kind of display named by each field. Equals
 * compares them pairwise and stops at the first pair that differs. Clone copies every palette
 * through PaletteSetup.Clone, so the copy gets its own color lists and shares none with the
 * original. The two operations treat null differently: Equals accepts null palettes, but Clone
 * needs all eight to be non-null.
 */
using System;

namespace ModelSetupHistory.V1_0R34.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Every palette starts as a new, empty PaletteSetup, so a default instance can be cloned
        /// and compared without setup.
        /// </summary>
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

            // With two arguments this Equals is the static object.Equals(object, object). It
            // returns true for the same reference or two nulls and false when only one side is
            // null; otherwise it calls PaletteSetup.Equals, which compares both color lists in
            // order. The chain stops at the first palette that differs.
            return Equals(AmplitudePalettes, other.AmplitudePalettes) && Equals( PositionPalettes, other.PositionPalettes) && Equals( TofdPalettes, other.TofdPalettes) 
                                                                       && Equals( TFMAmplitudePalettes, other.TFMAmplitudePalettes) && Equals( CouplingCheckPalettes, other.CouplingCheckPalettes) 
                                                                       && Equals( TFMZoneOfInfluencePalettes, other.TFMZoneOfInfluencePalettes)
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
            // Calls Clone on each palette field directly, so a null palette throws
            // NullReferenceException here, even though Equals accepts it.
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
