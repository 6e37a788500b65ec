/*
 * Holds the eight palettes the display uses, one per palette kind, and reports each replacement
 * through the callback given to the constructor. Palettes arrive either all at once from a
 * PalettesSetup or one at a time with a PaletteType, and ExtractSetup writes all eight back into a
 * PalettesSetup. Each setter calls the callback, so the model hears of any palette assignment,
 * even when the same palette is assigned again.
 */
using System;

using BaseUtil.Net.Extensions;

using Minoza.Model.Setup;

namespace Minoza.Model.Display.Palette
{
    public sealed class Palettes : IPalettes
    {
        private IPalette _amplitudePalettes;
        private IPalette _positionPalettes;
        private IPalette _tofdPalettes;
        private IPalette _tfmAim;
        private IPalette _tfmAmplitudePalettes;
        private IPalette _tfmPhaseCoherencePalettes;
        private IPalette _tfmPciWhiteNoiseFilteringPalettes;
        private IPalette _couplingCheckPalettes;

        private readonly Action _notifyModelSetupChanged;

        /// <summary>
        /// Every palette property follows one pattern: store, then notify; reading never notifies.
        /// </summary>
        public IPalette AmplitudePalettes
        {
            get
            {
                return _amplitudePalettes;
            }
            set
            {
                _amplitudePalettes = value;
                _notifyModelSetupChanged();
            }
        }

        public IPalette PositionPalettes
        {
            get
            {
                return _positionPalettes;
            }
            set
            {
                _positionPalettes = value;
                _notifyModelSetupChanged();
            }
        }

        public IPalette TofdPalettes
        {
            get
            {
                return _tofdPalettes;
            }
            set
            {
                _tofdPalettes = value;
                _notifyModelSetupChanged();
            }
        }

        /// <summary>
        /// Stored in _tfmAim and mapped to the setup's TFMZoneOfInfluencePalettes entry.
        /// </summary>
        public IPalette TfmAimPalettes
        {
            get
            {
                return _tfmAim;
            }
            set
            {
                _tfmAim = value;
                _notifyModelSetupChanged();
            }
        }

        public IPalette TFMAmplitudePalettes
        {
            get
            {
                return _tfmAmplitudePalettes;
            }
            set
            {
                _tfmAmplitudePalettes = value;
                _notifyModelSetupChanged();
            }
        }

        public IPalette TfmPhaseCoherencePalettes
        {
            get
            {
                return _tfmPhaseCoherencePalettes;
            }
            set
            {
                _tfmPhaseCoherencePalettes = value;
                _notifyModelSetupChanged();
            }
        }

        public IPalette TfmPciWhiteNoiseFilteringPalettes
        {
            get
            {
                return _tfmPciWhiteNoiseFilteringPalettes;
            }
	        set
	        {
                _tfmPciWhiteNoiseFilteringPalettes = value;
                _notifyModelSetupChanged();
	        }
        }

        public IPalette CouplingCheckPalettes
        {
            get
            {
                return _couplingCheckPalettes;
            }
            set
            {
                _couplingCheckPalettes = value;
                _notifyModelSetupChanged();
            }
        }

        public Palettes(Action notifyModelSetupChanged)
        {
            // The callback is checked once here because every setter calls it directly.
            notifyModelSetupChanged.ThrowIfNull("notifyModelSetupChanged");
            _notifyModelSetupChanged = notifyModelSetupChanged;
        }

        /// <summary>
        /// A null setup changes nothing; otherwise all eight palettes are replaced through their
        /// setters, so the callback runs eight times, and a missing entry becomes an empty Palette,
        /// not null.
        /// </summary>
        public void ApplySetup(PalettesSetup setup)
        {
            if (setup == null)
            {
                return;
            }

            AmplitudePalettes = ToPaletteModel(setup.AmplitudePalettes);
            PositionPalettes = ToPaletteModel(setup.PositionPalettes);
            TofdPalettes = ToPaletteModel(setup.TofdPalettes);
            TfmAimPalettes = ToPaletteModel(setup.TFMZoneOfInfluencePalettes);
            TFMAmplitudePalettes = ToPaletteModel(setup.TFMAmplitudePalettes);
            TfmPhaseCoherencePalettes = ToPaletteModel(setup.TfmPhaseCoherencePalettes);
            TfmPciWhiteNoiseFilteringPalettes = ToPaletteModel(setup.TfmPciWhiteNoiseFilteringPalettes);
            CouplingCheckPalettes = ToPaletteModel(setup.CouplingCheckPalettes);
        }

        /// <summary>
        /// The Palette is built before the switch, so an unknown PaletteType throws after that work
        /// and leaves every palette unchanged; a null setup gives an empty palette.
        /// </summary>
        public void ApplySetup(PaletteSetup setup, PaletteType paletteType)
        {
            var paletteModel = new Palette(setup);

            switch (paletteType)
            {
                case PaletteType.Amplitude:
                    AmplitudePalettes = paletteModel;
                    break;

                case PaletteType.Position:
                    PositionPalettes = paletteModel;
                    break;

                // The RF type fills the TOFD palette.
                case PaletteType.RF:
                    TofdPalettes = paletteModel;
                    break;

                case PaletteType.TFMAim:
                    TfmAimPalettes = paletteModel;
                    break;

                case PaletteType.TFMAmplitude:
                    TFMAmplitudePalettes = paletteModel;
                    break;

                case PaletteType.TfmPhaseCoherence:
                    TfmPhaseCoherencePalettes = paletteModel;
                    break;

                case PaletteType.TfmPciWhiteNoiseFiltering:
                    TfmPciWhiteNoiseFilteringPalettes = paletteModel;
                    break;

                case PaletteType.CouplingCheck:
                    CouplingCheckPalettes = paletteModel;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("paletteType", paletteType, null);
            }
        }

        /// <summary>
        /// Reads the fields directly, so extracting never calls the change callback; a palette that
        /// is still null stays null in the setup.
        /// </summary>
        public PalettesSetup ExtractSetup()
        {
            return new PalettesSetup
            {
                AmplitudePalettes = ToPaletteSetup(_amplitudePalettes),
                PositionPalettes = ToPaletteSetup(_positionPalettes),
                TofdPalettes = ToPaletteSetup(_tofdPalettes),
                TFMZoneOfInfluencePalettes = ToPaletteSetup(_tfmAim),
                TFMAmplitudePalettes = ToPaletteSetup(_tfmAmplitudePalettes),
                TfmPhaseCoherencePalettes = ToPaletteSetup(_tfmPhaseCoherencePalettes),
                TfmPciWhiteNoiseFilteringPalettes = ToPaletteSetup(_tfmPciWhiteNoiseFilteringPalettes),
                CouplingCheckPalettes = ToPaletteSetup(_couplingCheckPalettes)
            };
        }

        /// <summary>
        /// A null setup still yields an empty Palette, since the Palette constructor skips a null
        /// setup.
        /// </summary>
        private static Palette ToPaletteModel(PaletteSetup paletteSetup)
        {
            return new Palette(paletteSetup);
        }

        private static PaletteSetup ToPaletteSetup(IPalette paletteModel)
        {
            // Round trip: for a Palette built from a null entry, apply gives an empty palette and
            // extract returns a setup with two empty color lists, not null.
            return paletteModel == null 
                ? null 
                : paletteModel.ExtractSetup();
        }
    }
}
