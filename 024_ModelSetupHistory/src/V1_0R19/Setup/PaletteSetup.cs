/*
 * Describes colour palettes and a palette's zoom state. PalettesSetup groups six ordered lists of
 * PaletteSetup and compares and clones them list by list; each PaletteSetup is two ordered lists
 * of colour strings. PaletteZoomSetup implements equality only through the object overrides,
 * backed by a private typed helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R19.Setup
{
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        #region Public Fields
        /// <summary>
        /// All six lists start empty, which Equals and Clone depend on, since neither tests for
        /// null.
        /// </summary>
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();

        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();

        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();
        #endregion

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

            // Each list must match in length and order; elements are compared through
            // PaletteSetup's IEquatable Equals.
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
            // Every palette in every list is cloned, so the copy shares no PaletteSetup or colour
            // list with the original.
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

    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        #region Public Fields
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();
        #endregion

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

            // Colours are compared in order with ordinal, case-sensitive string equality, so the
            // same colours in another order or casing are unequal.
            return
                MainColors.SequenceEqual(other.MainColors) &&
                SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this is (MainColors.Count * 397) ^
            // SpecialColors.Count; 3 main and 2 special colours give 1191 ^ 2 = 1189. Equal
            // palettes have equal counts, so the hash agrees with Equals.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public PaletteSetup Clone()
        {
            // New lists let the clone be edited independently; strings are immutable, so sharing
            // the elements is enough.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }

    /// <summary>
    /// Contains the zoom and pan values for each palette type
    /// </summary>
    public class PaletteZoomSetup
    {
        #region Public methods

        public Layout.Scan.Descriptors.PaletteType PaletteType;
        public double Zoom;
        public double Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup
            {
                PaletteType = PaletteType,
                Zoom = Zoom,
                Pan = Pan
            };
        }
        #endregion
        #region Equals
        public override bool Equals(object obj)
        {
            // The type test also rejects null, which the private typed Equals below never checks
            // for.
            if (!(obj is PaletteZoomSetup)) return false;
            return this.Equals((PaletteZoomSetup) obj);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals compares exactly, with no tolerance, and unlike == treats two NaN
            // values as equal.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the enum's numeric value and folds in Zoom and Pan with 397;
                // unchecked lets the products wrap.
                int hashCode = (int) PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
