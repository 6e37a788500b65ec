/*
 * Converts palette and group setups from the V1_0R27 shape to the V1_0R28 shape. Most fields are
 * handed to the caller-supplied automaticConvert delegate together with their source and target
 * types, and its result is cast to the target type; plain values are copied across as they are.
 * Both conversions also add entries for the TfmPhaseCoherence palette type that are built here
 * rather than read from the source: a one-entry palette list, and one extra zoom entry per group.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R28
{
    /// <summary>
    /// Each Convert overload is picked by its V1_0R27 parameter type and takes the delegate from
    /// the caller, so this class keeps no state of its own between calls.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Maps a palettes setup field by field; the six palette lists read from the source each go
        /// through automaticConvert as a List-to-List conversion.
        /// </summary>
        public static Setup.PalettesSetup Convert(ModelSetupHistory.V1_0R27.Setup.PalettesSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null source yields a null result rather than an empty setup, so callers must
            // handle null.
            if (setup == null)
            {
                return null;
            }

            // TfmPhaseCoherencePalettes ignores the source and holds exactly one palette from
            // CreateTfmPhaseCoherencePaletteSetup, so each call gets its own list and palette
            // instance.
            return new Setup.PalettesSetup
            {
                AmplitudePalettes = (System.Collections.Generic.List<Setup.PaletteSetup>)automaticConvert(setup.AmplitudePalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>)),
                PositionPalettes = (System.Collections.Generic.List<Setup.PaletteSetup>)automaticConvert(setup.PositionPalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>)),
                TofdPalettes = (System.Collections.Generic.List<Setup.PaletteSetup>)automaticConvert(setup.TofdPalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>)),
                TFMZoneOfInfluencePalettes = (System.Collections.Generic.List<Setup.PaletteSetup>)automaticConvert(setup.TFMZoneOfInfluencePalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>)),
                TFMAmplitudePalettes = (System.Collections.Generic.List<Setup.PaletteSetup>)automaticConvert(setup.TFMAmplitudePalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>)),
                TfmPhaseCoherencePalettes = new System.Collections.Generic.List<Setup.PaletteSetup> { CreateTfmPhaseCoherencePaletteSetup() },
                CouplingCheckPalettes = (System.Collections.Generic.List<Setup.PaletteSetup>) automaticConvert(setup.CouplingCheckPalettes, typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteSetup>))
            };
        }

        /// <summary>
        /// Maps a group setup, converting nested setups, lists and enums through automaticConvert
        /// and copying IDs, names and GatesByContext as they are. Unlike the palettes overload it
        /// has no null check and reads a source field at once, so a null setup throws.
        /// </summary>
        public static Setup.GroupSetup Convert(ModelSetupHistory.V1_0R27.Setup.GroupSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // The zoom list is converted first and held in a local so the new entry can be
            // appended before it goes into the result; the cast and the Add need automaticConvert
            // to return a non-null list.
            var paletteZoomSetups = (System.Collections.Generic.List<Setup.PaletteZoomSetup>)automaticConvert(
                setup.PaletteZoomSetups,
                typeof(System.Collections.Generic.List<V1_0R27.Setup.PaletteZoomSetup>),
                typeof(System.Collections.Generic.List<V1_0R28.Setup.PaletteZoomSetup>));

            // Adds exactly one TfmPhaseCoherence zoom entry per conversion, after the converted
            // entries; Add does no duplicate check, so any matching entry already in the list
            // stays as well.
            paletteZoomSetups.Add(CreateTfmPhaseCoherencePaletteZoomSetup());
            // Enum fields also pass through automaticConvert rather than a direct cast, so the
            // delegate decides how values map between the two enum types.
            return new Setup.GroupSetup
            {
                AutoName = setup.AutoName,
                CScanSources = (System.Collections.Generic.List<Setup.CScanSourceSetup>)automaticConvert(setup.CScanSources, typeof(System.Collections.Generic.List<V1_0R27.Setup.CScanSourceSetup>), typeof(System.Collections.Generic.List<V1_0R28.Setup.CScanSourceSetup>)),
                CurrentContextID = setup.CurrentContextID,
                CurrentGateID = setup.CurrentGateID,
                DataSource = (Setup.Enums.DataSourceType)automaticConvert(setup.DataSource, typeof(ModelSetupHistory.V1_0R27.Setup.Enums.DataSourceType), typeof(Setup.Enums.DataSourceType)),
                FormationSetup = (Setup.FormationSetup)automaticConvert(
                    setup.FormationSetup,
                    typeof(V1_0R27.Setup.FormationSetup),
                    typeof(V1_0R28.Setup.FormationSetup)),
                GatesByContext = setup.GatesByContext,
                GroupPositions = (Setup.GroupPositionSetup)automaticConvert(
                    setup.GroupPositions,
                    typeof(V1_0R27.Setup.GroupPositionSetup),
                    typeof(V1_0R28.Setup.GroupPositionSetup)),
                ID = setup.ID,
                PaletteZoomSetups = paletteZoomSetups,
                ReadingSetup = (Setup.ReadingSetup)automaticConvert(
                    setup.ReadingSetup,
                    typeof(ModelSetupHistory.V1_0R27.Setup.ReadingSetup),
                    typeof(V1_0R28.Setup.ReadingSetup)),
                ThicknessSettings = (Setup.ThicknessSettingsSetup)automaticConvert(
                    setup.ThicknessSettings,
                    typeof(V1_0R27.Setup.ThicknessSettingsSetup),
                    typeof(V1_0R28.Setup.ThicknessSettingsSetup)),
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
                UltrasoundCorrectionType = (Setup.Enums.UltrasoundCorrectionType)automaticConvert(
                    setup.UltrasoundCorrectionType,
                    typeof(V1_0R27.Setup.Enums.UltrasoundCorrectionType),
                    typeof(V1_0R28.Setup.Enums.UltrasoundCorrectionType)),
                UltrasoundUnitType = (Setup.Enums.UltrasoundUnitType)automaticConvert(
                    setup.UltrasoundUnitType,
                    typeof(V1_0R27.Setup.Enums.UltrasoundUnitType),
                    typeof(V1_0R28.Setup.Enums.UltrasoundUnitType)),
                UserName = setup.UserName
            };
        }

        /// <summary>
        /// Builds the default palette for the TfmPhaseCoherence type from a fixed list of main
        /// color strings and three special color strings; a new object is returned on every call.
        /// </summary>
        private static Setup.PaletteSetup CreateTfmPhaseCoherencePaletteSetup()
        {
            return new Setup.PaletteSetup
            {
                MainColors = new System.Collections.Generic.List<string> { "e0e0e0", "dfdfdf", "dddddd", "dcdcdc", "dbdbdb", "d9d9d9", "d8d8d8", "d7d7d7", "d5d5d5", "d4d4d4", "d3d3d3", "d1d1d1", "d0d0d0", "cfcfcf", "cdcdcd", "cccccc", "cbcbcb", "c9c9c9", "c8c8c8", "c7c7c7", "c5c5c5", "c4c4c4", "c3c3c3", "c1c1c1", "c0c0c0", "c0c0c0", "bbbbbb", "b7b7b7", "b2b2b2", "aeaeae", "a9a9a9", "a5a5a5", "a0a0a0", "9b9b9b", "979797", "929292", "8e8e8e", "898989", "858585", "808080", "808080", "73737a", "666673", "5a5a6d", "4d4d66", "404060", "33335a", "262653", "1a1a4d", "0d0d46", "000040", "000040", "001751", "002e63", "004674", "005d85", "007497", "008ba8", "00a2ba", "00b9cb", "00d1dc", "00e8ee", "00ffff", "00ffff", "15ffea", "2affd4", "40ffbf", "55ffaa", "6aff95", "80ff80", "95ff6a", "aaff55", "bfff40", "d4ff2a", "eaff15", "ffff00", "ffff00", "fff500", "ffeb00", "ffe000", "ffd600", "ffcc00", "ffc200", "ffb800", "ffad00", "ffa300", "ff9900", "ff8f00", "ff8500", "ff7a00", "ff7000", "ff6600", "ff5c00", "ff5200", "ff4700", "ff3d00", "ff3300", "ff2900", "ff1f00", "ff1400", "ff0a00", "ff0000", "ff0000", "ff0002", "ff0003", "ff0005", "ff0007", "ff0008", "ff000a", "ff000c", "ff000d", "ff000f", "ff0011", "ff0012", "ff0014", "ff0016", "ff0017", "ff0019", "ff001b", "ff001d", "ff001e", "ff0020", "ff0022", "ff0023", "ff0025", "ff0027", "ff0028", "ff002a", "ff002c", "ff002d", "ff002f", "ff0031", "ff0032", "ff0034", "ff0036", "ff0037", "ff0039", "ff003b", "ff003c", "ff003e", "ff0040", "ff0041", "ff0043", "ff0045", "ff0046", "ff0048", "ff004a", "ff004b", "ff004d", "ff004f", "ff0051", "ff0052", "ff0054", "ff0056", "ff0057", "ff0059", "ff005b", "ff005c", "ff005e", "ff0060", "ff0061", "ff0063", "ff0065", "ff0066", "ff0068", "ff006a", "ff006b", "ff006d", "ff006f", "ff0070", "ff0072", "ff0074", "ff0075", "ff0077", "ff0079", "ff007a", "ff007c", "ff007e", "ff0080", "ff0081", "ff0083", "ff0085", "ff0086", "ff0088", "ff008a", "ff008b", "ff008d", "ff008f", "ff0090", "ff0092", "ff0094", "ff0095", "ff0097", "ff0099", "ff009a", "ff009c", "ff009e", "ff009f", "ff00a1", "ff00a3", "ff00a4", "ff00a6", "ff00a8", "ff00a9", "ff00ab", "ff00ad", "ff00ae", "ff00b0", "ff00b2", "ff00b4", "ff00b5", "ff00b7", "ff00b9", "ff00ba", "ff00bc", "ff00be", "ff00bf", "ff00c1", "ff00c3", "ff00c4", "ff00c6", "ff00c8", "ff00c9", "ff00cb", "ff00cd", "ff00ce", "ff00d0", "ff00d2", "ff00d3", "ff00d5", "ff00d7", "ff00d8", "ff00da", "ff00dc", "ff00dd", "ff00df", "ff00e1", "ff00e2", "ff00e4", "ff00e6", "ff00e8", "ff00e9", "ff00eb", "ff00ed", "ff00ee", "ff00f0", "ff00f2", "ff00f3", "ff00f5", "ff00f7", "ff00f8", "ff00fa", "ff00fc", "ff00fd", "ff00ff", "ff00ff" },
                SpecialColors = new System.Collections.Generic.List<string> { "000000", "ffffff", "808080" }
            };
        }

        /// <summary>
        /// Builds the zoom entry that pairs the TfmPhaseCoherence palette type with the Pan and
        /// Zoom values set below; the GroupSetup conversion appends one to each group's zoom list.
        /// </summary>
        private static Setup.PaletteZoomSetup CreateTfmPhaseCoherencePaletteZoomSetup()
        {
            return new Setup.PaletteZoomSetup
            {
                PaletteType = Setup.Layout.Scan.Descriptors.PaletteType.TfmPhaseCoherence,
                Pan = 0,
                Zoom = 1
            };
        }
    }
}
