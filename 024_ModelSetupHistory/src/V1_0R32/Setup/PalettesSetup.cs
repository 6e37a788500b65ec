/*
 * Groups palette setups into eight lists and gives the group list-by-list equality and a deep
 * Clone. Equals walks the lists in a fixed order and stops at the first mismatch, comparing items
 * in order with PaletteSetup's default equality. Clone builds fresh lists by calling Clone on each
 * item, so adding or removing items on a copy leaves the source lists alone. A second class,
 * PaletteZoomSetup, holds a palette type with zoom and pan values and compares all three exactly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class PalettesSetup : System.IEquatable<PalettesSetup>
    {
        public bool Equals(PalettesSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual is order-sensitive, so lists holding palettes as [a, b] and [b, a] are
            // unequal. Every list in both objects must be non-null, because SequenceEqual throws
            // ArgumentNullException on a null source.
            return    AmplitudePalettes                    .SequenceEqual(other.AmplitudePalettes)
                   && PositionPalettes                    .SequenceEqual(other.PositionPalettes)
                   && TofdPalettes                        .SequenceEqual(other.TofdPalettes)
                   && TFMZoneOfInfluencePalettes          .SequenceEqual(other.TFMZoneOfInfluencePalettes)
                   && TFMAmplitudePalettes                .SequenceEqual(other.TFMAmplitudePalettes)
                   && TfmPhaseCoherencePalettes           .SequenceEqual(other.TfmPhaseCoherencePalettes)
                   && TfmPciWhiteNoiseFilteringPalettes   .SequenceEqual(other.TfmPciWhiteNoiseFilteringPalettes)
                   && CouplingCheckPalettes               .SequenceEqual(other.CouplingCheckPalettes);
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
            // Each list is rebuilt with Select and ToList, so the copy never shares a list
            // instance with the source; a null list or a null item makes this throw.
            return new PalettesSetup
            {
                AmplitudePalettes                 = AmplitudePalettes              .Select(setup => setup.Clone()).ToList(),
                PositionPalettes                  = PositionPalettes               .Select(setup => setup.Clone()).ToList(),
                TofdPalettes                      = TofdPalettes                   .Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes        = TFMZoneOfInfluencePalettes     .Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes              = TFMAmplitudePalettes           .Select(setup => setup.Clone()).ToList(),
                TfmPhaseCoherencePalettes         = TfmPhaseCoherencePalettes      .Select(setup => setup.Clone()).ToList(),
                TfmPciWhiteNoiseFilteringPalettes = TfmPciWhiteNoiseFilteringPalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes             = CouplingCheckPalettes          .Select(setup => setup.Clone()).ToList()
            };
        }
        /// <summary>
        /// All eight lists start empty rather than null, which lets Equals and Clone run on a
        /// freshly constructed instance without extra checks.
        /// </summary>
        public List<PaletteSetup>  AmplitudePalettes   = new List<PaletteSetup>();
        public List<PaletteSetup>  PositionPalettes   = new List<PaletteSetup>();
        public List<PaletteSetup>  TofdPalettes               = new List<PaletteSetup>();
        public List<PaletteSetup>  TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup>  TFMAmplitudePalettes   = new List<PaletteSetup>();
        public List<PaletteSetup>  TfmPhaseCoherencePalettes              = new List<PaletteSetup>();
        public List<PaletteSetup>  TfmPciWhiteNoiseFilteringPalettes              = new List<PaletteSetup>();
        public List<PaletteSetup>  CouplingCheckPalettes   = new List<PaletteSetup>();
    }

    /// <summary>
    /// There is no IEquatable implementation, so generic collections reach the field comparison
    /// through Equals(object).
    /// </summary>
    public class PaletteZoomSetup
    {
        public PaletteType PaletteType;
        public double  Zoom;
        public double  Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup()
            {
                PaletteType    = PaletteType,
                Zoom = Zoom,
                Pan  = Pan
            };
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // The is check also accepts subclasses. It turns a wrong type into false before the
            // cast, so the private overload below never receives null.
            if(!(obj is PaletteZoomSetup))
            {
                return false;
            }

            var other = obj as PaletteZoomSetup;

            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // Zoom and Pan use double.Equals, an exact comparison with no tolerance. Under it two
            // NaN values count as equal, while 0.1 + 0.2 and 0.3 do not.
            return    PaletteType    == other.PaletteType
                   && Zoom.Equals(other.Zoom)
                   && Pan .Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash mixes all three fields that Equals compares, multiplying by 397 between
                // steps. If PaletteType's underlying value is 1, the seed is 1 and the next step
                // gives 397 ^ Zoom's hash; unchecked lets the products wrap.
                var hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan .GetHashCode();

                return hashCode;
            }
        }
    }
}
