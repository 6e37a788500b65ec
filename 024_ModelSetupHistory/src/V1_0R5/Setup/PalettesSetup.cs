/*
 * Keeps the AmplitudePalettes, PositionPalettes, TofdPalettes and TFMZoneOfInfluencePalettes lists
 * together; Equals walks all four lists and Clone rebuilds each as a new list of cloned palettes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R5.Setup.Enums;
using ModelSetupHistory.V1_0R5.Setup.Layout;

namespace ModelSetupHistory.V1_0R5.Setup
{
    /// <summary>
    /// Four ordered palette lists. Equality needs the same count and the same palettes in the same
    /// order in each list.
    /// </summary>
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Every list starts empty, so new instances compare and clone without further setup;
        /// Equals and Clone expect all four lists to stay non-null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // && binds tighter than ||, so this reads as same reference or all four lists equal;
            // SequenceEqual compares palettes with their default equality comparer.
            return ReferenceEquals(this, other) || AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                                    PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                                    TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                                    TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes);
        }

        public override bool Equals(object other)
        {
            // Null or a non-PalettesSetup argument becomes null through the as-cast and yields
            // false.
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from list contents.
            return base.GetHashCode();
        }

        /// <summary>
        /// Each palette is cloned, so editing a copied palette never affects the original.
        /// </summary>
        public PalettesSetup Clone()
        {
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList()
            };
        }
    }
}
