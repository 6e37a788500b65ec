using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// settings about color palettes available in the application
    /// </summary>
    public class PalettesSetup: IEquatable<PalettesSetup>
    {
        /// <summary>
        /// Each palette kind keeps its own list, and palettes are matched by position within it.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

        #region Implementation of IEquatable<PalettesSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(PalettesSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the four list comparisons.
            if (this == other)
            {
                return true;
            }

            // The comparison is order-sensitive and uses PaletteSetup.Equals for each item. All
            // four lists must be non-null on this side, or SequenceEqual throws.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
                   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
                   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
                   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as PalettesSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public PalettesSetup Clone()
        {
            // Every palette in all four lists is cloned, so the copy shares no PaletteSetup
            // instance with the original.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes= TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
            };
        }
    }
}
