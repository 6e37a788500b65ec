/*
 * Turns a V1_0R7 setup tree into the matching V1_0R8 tree. Convert(ModelSetup) is the entry point:
 * it calls one Convert overload per member, and those overloads go on into nested setups, lists
 * and enums, so control follows the shape of the data depth first. Overloads for reference types
 * map null to null, and list overloads convert each element with the element overload. Enum
 * overloads build a two-way enum mapping with BidirectionalEnumDictionaryBuilder and translate a
 * single value. No state is shared between calls; the TFM amplitude palette list is the one value
 * that comes from a built-in default and not from the old tree.
 */
using BaseUtil.Net;
using ModelSetupHistory.V1_0R8.Setup;
using ModelSetupHistory.V1_0R8.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R8
{
    /// <summary>
    /// Stateless and static, so every overload can be called on its own and from any thread. All
    /// overloads share the name Convert, and C# picks one by the static type of the argument.
    /// Adding a member to a V1_0R8 type means adding its assignment in the matching initializer
    /// below; a member left out keeps its default value.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Supplies the TFM amplitude palettes that the converted PalettesSetup gets, since the
        /// conversion below never reads them from the old tree. Each call allocates a new list, a
        /// new PaletteSetup and new color lists, so no two converted setups hold the same instances
        /// and changing one never changes another.
        /// </summary>
        private static List<PaletteSetup> CreateDefaultTfmAmplitudePalette()
        {
            // Returns a list with exactly one PaletteSetup, which holds both a main color list and
            // a special color list.
            return new List<PaletteSetup>
            {
                new PaletteSetup
                {
                    // Six-digit hex strings with no leading sign, kept in this exact order.
                    // Nothing here checks or reshapes them, so any edit goes into the converted
                    // setup unchanged.
                    MainColors = new List<string>
                    {
                        "000080", "000282", "000585", "000787", "000989", "000b8b", "000e8e", "001090", "001292", "001595",
                        "001797", "001999", "001b9b", "001e9e", "0020a0", "0022a2", "0024a4", "0027a7", "0029a9", "002bab",
                        "002eae", "0030b0", "0032b2", "0034b4", "0037b7", "0039b9", "003bbb", "003ebe", "0040c0", "0042c2",
                        "0044c4", "0047c7", "0049c9", "004bcb", "004ece", "0050d0", "0052d2", "0054d4", "0057d7", "0059d9",
                        "005bdb", "005ddd", "0060e0", "0062e2", "0064e4", "0067e7", "0069e9", "006beb", "006ded", "0070f0",
                        "0072f2", "0072f2", "0074f1", "0075f0", "0077ef", "0078ee", "007aed", "007bec", "007deb", "007eea",
                        "0080e9", "0082e8", "0083e7", "0085e6", "0086e5", "0088e4", "0089e3", "008be2", "008de1", "008ee0",
                        "0090df", "0091de", "0093dd", "0094dc", "0096db", "0097da", "0099d9", "009bd8", "009cd7", "009ed6",
                        "009fd5", "00a1d4", "00a2d3", "00a4d2", "00a5d1", "00a7d0", "00a9cf", "00aace", "00accd", "00adcc",
                        "00afcb", "00b0ca", "00b2c9", "00b4c8", "00b5c7", "00b7c6", "00b8c5", "00bac4", "00bbc3", "00bdc2",
                        "00bec1", "00c0c0", "00c0c0", "05c1bc", "0ac3b8", "0fc4b4", "14c5b1", "19c6ad", "1fc8a9", "24c9a5",
                        "29caa1", "2ecb9d", "33cd9a", "38ce96", "3dcf92", "42d08e", "47d28a", "4cd386", "52d483", "57d57f",
                        "5cd77b", "61d877", "66d973", "6bda6f", "70dc6c", "75dd68", "7ade64", "7fdf60", "85e15c", "8ae258",
                        "8fe354", "94e551", "99e64d", "9ee749", "a3e845", "a8ea41", "adeb3d", "b2ec3a", "b8ed36", "bdef32",
                        "c2f02e", "c7f12a", "ccf226", "d1f423", "d6f51f", "dbf61b", "e0f717", "e5f913", "ebfa0f", "f0fb0c",
                        "f5fc08", "fafe04", "ffff00", "ffff00", "fffa00", "fff500", "fff000", "ffeb00", "ffe600", "ffe000",
                        "ffdb00", "ffd600", "ffd100", "ffcc00", "ffc700", "ffc200", "ffbd00", "ffb800", "ffb300", "ffad00",
                        "ffa800", "ffa300", "ff9e00", "ff9900", "ff9400", "ff8f00", "ff8a00", "ff8500", "ff8000", "ff7a00",
                        "ff7500", "ff7000", "ff6b00", "ff6600", "ff6100", "ff5c00", "ff5700", "ff5200", "ff4d00", "ff4700",
                        "ff4200", "ff3d00", "ff3800", "ff3300", "ff2e00", "ff2900", "ff2400", "ff1f00", "ff1a00", "ff1400",
                        "ff0f00", "ff0a00", "ff0500", "ff0000", "ff0000", "fd0001", "fa0001", "f80002", "f60002", "f40003",
                        "f10003", "ef0004", "ed0005", "ea0105", "e80106", "e60106", "e30107", "e10108", "df0108", "dd0109",
                        "da0109", "d8010a", "d6010a", "d3010b", "d1010c", "cf010c", "cc010d", "ca010d", "c8010e", "c6010e",
                        "c3020f", "c10210", "bf0210", "bc0211", "ba0211", "b80212", "b50213", "b30213", "b10214", "af0214",
                        "ac0215", "aa0215", "a80216", "a50217", "a30217", "a10218", "9e0318", "9c0319", "9a031a", "98031a",
                        "95031b", "93031b", "91031c", "8e031c", "8c031d", "8c031d"
                    },
                    SpecialColors = new List<string>
                    {
                        "000000", "ffffff", "808080"
                    }
                }
            };
        }

        /// <summary>
        /// Entry point for a whole setup. A null setup gives null, so callers must handle a null
        /// result. Otherwise each child goes through its own overload, and a null child comes back
        /// as null in the new tree instead of throwing.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.ModelSetup Convert(ModelSetupHistory.V1_0R7.Setup.ModelSetup setup)
        {
            // This guard stops a null old setup from causing a NullReferenceException when its
            // members are read below.
            if (setup == null) return null;

            // Every initializer entry is independent; their order only sets the order in which the
            // sub-conversions run. SaveFileName is the one member here that is assigned directly
            // and not passed through another overload.
            return new ModelSetupHistory.V1_0R8.Setup.ModelSetup
            {
                Cursors = Convert(setup.Cursors),
                GeneralDisplay = Convert(setup.GeneralDisplay),
                Ascan = Convert(setup.Ascan),
                SoftwareInformation = Convert(setup.SoftwareInformation),
                HardwareInformation = Convert(setup.HardwareInformation),
                GroupSetups = Convert(setup.GroupSetups),
                Alarms = Convert(setup.Alarms),
                DigitalInputs = Convert(setup.DigitalInputs),
                Specimen = Convert(setup.Specimen),
                ConventionalTechnologySetup = Convert(setup.ConventionalTechnologySetup),
                PhasedArrayTechnologySetup = Convert(setup.PhasedArrayTechnologySetup),
                SaveFileName = setup.SaveFileName,
                CreationVersion = Convert(setup.CreationVersion)
            };
        }
        /// <summary>
        /// Carries the cursor settings across. Only MovingMode needs an enum translation; the
        /// positions and the two show flags are assigned as they are.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.CursorsSetup Convert(ModelSetupHistory.V1_0R7.Setup.CursorsSetup setup)
        {
            if (setup == null) return null;

            // A null old CursorsSetup has already returned null above, so every member read here
            // comes from a non-null object.
            return new ModelSetupHistory.V1_0R8.Setup.CursorsSetup
            {
                MovingMode = Convert(setup.MovingMode),
                AmplitudeMeasureCursorPosition = setup.AmplitudeMeasureCursorPosition,
                AmplitudeReferenceCursorPosition = setup.AmplitudeReferenceCursorPosition,
                UltrasoundReferenceCursorPosition = setup.UltrasoundReferenceCursorPosition,
                UltrasoundMeasureCursorPosition = setup.UltrasoundMeasureCursorPosition,
                IndexReferenceCursorPosition = setup.IndexReferenceCursorPosition,
                IndexMeasureCursorPosition = setup.IndexMeasureCursorPosition,
                ScanReferenceCursorPosition = setup.ScanReferenceCursorPosition,
                ScanMeasureCursorPosition = setup.ScanMeasureCursorPosition,
                ScanDataCursorPosition = setup.ScanDataCursorPosition,
                IndexDataCursorPosition = setup.IndexDataCursorPosition,
                ShowCursor = setup.ShowCursor,
                ShowCursorValues = setup.ShowCursorValues
            };
        }
        /// <summary>
        /// Translates one enum value between the two versions. Enums are value types, so there is
        /// no null check. A new builder and dictionary are created on every call; converting a list
        /// of n values therefore builds the mapping n times. How members are paired, and what
        /// happens to a member with no counterpart, is decided by AutomaticFill and
        /// BuildBidirectionalDictionary.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.CursorMovingMode Convert(ModelSetupHistory.V1_0R7.Setup.Enums.CursorMovingMode setup)
        {
            // The call chain is builder, fill, build, then Convert on the built dictionary. Only
            // the final value is used and the dictionary is discarded afterwards.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.CursorMovingMode, ModelSetupHistory.V1_0R8.Setup.Enums.CursorMovingMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the display settings. PalettesSetup, CurrentLayout, LayoutGroupMode,
        /// LayoutScreenMode and Theme go through their overloads. The flags, SaveDateTime, Notes
        /// and Header are assigned directly.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.GeneralDisplaySetup Convert(ModelSetupHistory.V1_0R7.Setup.GeneralDisplaySetup setup)
        {
            if (setup == null) return null;

            // PalettesSetup can come back null if the old one is null; the four enum members
            // always get a translated value.
            return new ModelSetupHistory.V1_0R8.Setup.GeneralDisplaySetup
            {
                PalettesSetup = Convert(setup.PalettesSetup),
                CurrentLayout = Convert(setup.CurrentLayout),
                LayoutGroupMode = Convert(setup.LayoutGroupMode),
                LayoutScreenMode = Convert(setup.LayoutScreenMode),
                ShowIndicationTable = setup.ShowIndicationTable,
                Theme = Convert(setup.Theme),
                ShowHelpInWizard = setup.ShowHelpInWizard,
                PercentageMode = setup.PercentageMode,
                ShowWeld = setup.ShowWeld,
                ShowLegs = setup.ShowLegs,
                SaveDateTime = setup.SaveDateTime,
                Notes = setup.Notes,
                Header = setup.Header
            };
        }
        /// <summary>
        /// Converts the palette groups. The four palette lists that exist in the old model are
        /// converted element by element, while TFMAmplitudePalettes is always replaced with the
        /// default list, whatever the old setup contains.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.PalettesSetup Convert(ModelSetupHistory.V1_0R7.Setup.PalettesSetup setup)
        {
            if (setup == null) return null;

            // For example, if the old AmplitudePalettes is null, the new one is null too, but
            // TFMAmplitudePalettes is still the one-entry default list.
            return new ModelSetupHistory.V1_0R8.Setup.PalettesSetup
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes),
                TFMAmplitudePalettes = CreateDefaultTfmAmplitudePalette()
            };
        }
        /// <summary>
        /// Converts a palette list. The result has the same length and order as the input, and a
        /// null element stays null at its index. An empty list gives a new empty list.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.PaletteSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.PaletteSetup> setup)
        {
            if (setup == null) return null;

            // The method group Convert binds to the single-PaletteSetup overload here, because
            // that is the element type of the source list.
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Builds a new PaletteSetup, but its color lists are assigned directly from the old object
        /// and are not converted per item.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.PaletteSetup Convert(ModelSetupHistory.V1_0R7.Setup.PaletteSetup setup)
        {
            if (setup == null) return null;

            // The strings go across unchanged. There is no check on count or format.
            return new ModelSetupHistory.V1_0R8.Setup.PaletteSetup
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }
        /// <summary>
        /// Translates the layout type with a new two-way mapping on each call. It follows the same
        /// pattern as the other enum overloads.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.LayoutType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.LayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.LayoutType, ModelSetupHistory.V1_0R8.Setup.Enums.LayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the layout group mode. Because LayoutGroupMode is a non-nullable enum, it
        /// always yields a value.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.LayoutGroupMode Convert(ModelSetupHistory.V1_0R7.Setup.Enums.LayoutGroupMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.LayoutGroupMode, ModelSetupHistory.V1_0R8.Setup.Enums.LayoutGroupMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the layout screen mode using the same builder chain.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.LayoutScreenMode Convert(ModelSetupHistory.V1_0R7.Setup.Enums.LayoutScreenMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.LayoutScreenMode, ModelSetupHistory.V1_0R8.Setup.Enums.LayoutScreenMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the theme value. It is called once per GeneralDisplaySetup conversion.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.ThemeType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.ThemeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.ThemeType, ModelSetupHistory.V1_0R8.Setup.Enums.ThemeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the A-scan display settings. Appearance and GridColor are enum translations;
        /// the show flags and the two cell quantities are assigned as they are, so any range rules
        /// on the quantities must be enforced elsewhere.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.AscanSetup Convert(ModelSetupHistory.V1_0R7.Setup.AscanSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.AscanSetup
            {
                Appearance = Convert(setup.Appearance),
                ShowReadings = setup.ShowReadings,
                ShowEnvelope = setup.ShowEnvelope,
                ShowSizingCurves = setup.ShowSizingCurves,
                ShowTcgGainCurve = setup.ShowTcgGainCurve,
                ShowReferenceAmplitude = setup.ShowReferenceAmplitude,
                ShowGrid = setup.ShowGrid,
                UltrasoundCellQuantity = setup.UltrasoundCellQuantity,
                AmplitudeCellQuantity = setup.AmplitudeCellQuantity,
                GridColor = Convert(setup.GridColor)
            };
        }
        /// <summary>
        /// Translates the A-scan appearance enum for the AscanSetup conversion above.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.AscanAppearanceType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.AscanAppearanceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.AscanAppearanceType, ModelSetupHistory.V1_0R8.Setup.Enums.AscanAppearanceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the grid color enum. Only the enum member is mapped; no color value is
        /// computed here.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.AscanGridColorType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.AscanGridColorType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.AscanGridColorType, ModelSetupHistory.V1_0R8.Setup.Enums.AscanGridColorType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts software identification. Only ApplicationId is translated. The name and the
        /// four version numbers are assigned directly, so they keep describing the software that
        /// wrote the old setup.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.SoftwareInformationSetup Convert(ModelSetupHistory.V1_0R7.Setup.SoftwareInformationSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.SoftwareInformationSetup
            {
                ApplicationId = Convert(setup.ApplicationId),
                ApplicationName = setup.ApplicationName,
                MajorVersion = setup.MajorVersion,
                MinorVersion = setup.MinorVersion,
                RevisionVersion = setup.RevisionVersion,
                BuildVersion = setup.BuildVersion
            };
        }
        /// <summary>
        /// Translates the application type enum used for ApplicationId.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.ApplicationType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.ApplicationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.ApplicationType, ModelSetupHistory.V1_0R8.Setup.Enums.ApplicationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts hardware identification. Both members are enums, so a non-null input always
        /// yields fully set ModuleId and PlatformId.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.HardwareInformationSetup Convert(ModelSetupHistory.V1_0R7.Setup.HardwareInformationSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.HardwareInformationSetup
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId)
            };
        }
        /// <summary>
        /// Translates the module type enum.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.ModuleType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.ModuleType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.ModuleType, ModelSetupHistory.V1_0R8.Setup.Enums.ModuleType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the platform type enum.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.PlatformType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.PlatformType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.PlatformType, ModelSetupHistory.V1_0R8.Setup.Enums.PlatformType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the group container. CurrentGroupID is assigned directly and is not checked
        /// against the IDs in the converted list.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.GroupsSetup Convert(ModelSetupHistory.V1_0R7.Setup.GroupsSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.GroupsSetup
            {
                GroupSetupList = Convert(setup.GroupSetupList),
                CurrentGroupID = setup.CurrentGroupID
            };
        }
        /// <summary>
        /// Converts a list of groups. Order and count are kept, so an index into the old list
        /// points to the converted counterpart in the new one. A null entry stays null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.GroupSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.GroupSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one group. Several of its members are nested structures, and each has its own
        /// overload below.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.GroupSetup Convert(ModelSetupHistory.V1_0R7.Setup.GroupSetup setup)
        {
            if (setup == null) return null;

            // Enum members (correction type, unit type, data source) are translated. ReadingSetup,
            // ThicknessSettings, CScanSources and GroupPositions are converted recursively.
            // GatesByContext and the ID values are assigned as they are.
            return new ModelSetupHistory.V1_0R8.Setup.GroupSetup
            {
                ID = setup.ID,
                UltrasoundCorrectionType = Convert(setup.UltrasoundCorrectionType),
                UltrasoundUnitType = Convert(setup.UltrasoundUnitType),
                UserName = setup.UserName,
                AutoName = setup.AutoName,
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
                DataSource = Convert(setup.DataSource),
                GatesByContext = setup.GatesByContext,
                CurrentGateID = setup.CurrentGateID,
                ReadingSetup = Convert(setup.ReadingSetup),
                ThicknessSettings = Convert(setup.ThicknessSettings),
                CScanSources = Convert(setup.CScanSources),
                GroupPositions = Convert(setup.GroupPositions),
                CurrentContextID = setup.CurrentContextID
            };
        }
        /// <summary>
        /// Translates the ultrasound correction type of a group.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.UltrasoundCorrectionType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundCorrectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundCorrectionType, ModelSetupHistory.V1_0R8.Setup.Enums.UltrasoundCorrectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the ultrasound unit type of a group.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.UltrasoundUnitType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundUnitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundUnitType, ModelSetupHistory.V1_0R8.Setup.Enums.UltrasoundUnitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the data source type of a group.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.DataSourceType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.DataSourceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.DataSourceType, ModelSetupHistory.V1_0R8.Setup.Enums.DataSourceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts reading settings. Readings is a list of lists and is handled by the nested-list
        /// overload, while ReadingListId is assigned directly.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.ReadingSetup Convert(ModelSetupHistory.V1_0R7.Setup.ReadingSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.ReadingSetup
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }
        /// <summary>
        /// Converts the outer list of reading rows. Each inner list goes through the single-list
        /// overload. For example, [[A, B], [], null] gives three entries: a two-item list, an empty
        /// list and null.
        /// </summary>
        public static List<List<ModelSetupHistory.V1_0R8.Setup.Enums.ReadingType>> Convert(List<List<ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null) return null;

            // The shape is preserved: both the outer length and each inner length stay the same.
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one inner list of reading types element by element. Elements are enums, so none
        /// of them can be null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.Enums.ReadingType> Convert(List<ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Translates a single reading type. Because it is called once per element, a list of n
        /// readings builds the mapping n times.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.ReadingType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType, ModelSetupHistory.V1_0R8.Setup.Enums.ReadingType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Copies the thickness bounds. Nothing checks that MinimumThickness is at most
        /// MaximumThickness.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.ThicknessSettingsSetup Convert(ModelSetupHistory.V1_0R7.Setup.ThicknessSettingsSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.ThicknessSettingsSetup
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness
            };
        }
        /// <summary>
        /// Converts the C-scan source list element by element, keeping its order and null entries.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.CScanSourceSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.CScanSourceSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one C-scan source. The three Is flags are assigned directly and the gate goes
        /// through the nullable GateID overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.CScanSourceSetup Convert(ModelSetupHistory.V1_0R7.Setup.CScanSourceSetup setup)
        {
            if (setup == null) return null;

            // A null Gate stays null. A non-null gate is translated to the V1_0R8 GateID.
            return new ModelSetupHistory.V1_0R8.Setup.CScanSourceSetup
            {
                IsThickness = setup.IsThickness,
                IsPosition = setup.IsPosition,
                IsAmplitude = setup.IsAmplitude,
                Gate = Convert(setup.Gate)
            };
        }
        /// <summary>
        /// Nullable enum overload: null means no gate and stays null, and any other value has its
        /// Value translated.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.GateID? Convert(ModelSetupHistory.V1_0R7.Setup.Enums.GateID? setup)
        {
            // Without this guard, reading setup.Value below would throw InvalidOperationException
            // for a null gate.
            if (setup == null) return null;

            // The builder uses the non-nullable enum types, so the unwrapped value is converted
            // and the result is implicitly lifted back to a nullable.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.GateID, ModelSetupHistory.V1_0R8.Setup.Enums.GateID>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup.Value);
        }
        /// <summary>
        /// Converts the group position container by converting its Positions list.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.GroupPositionSetup Convert(ModelSetupHistory.V1_0R7.Setup.GroupPositionSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.GroupPositionSetup
            {
                Positions = Convert(setup.Positions)
            };
        }
        /// <summary>
        /// Converts a list of positions, keeping count, order and null entries.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.PositionSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.PositionSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one position. Value is assigned as it is; Type and ReferenceAxisType are enum
        /// translations.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.PositionSetup Convert(ModelSetupHistory.V1_0R7.Setup.PositionSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.PositionSetup
            {
                Value = setup.Value,
                Type = Convert(setup.Type),
                ReferenceAxisType = Convert(setup.ReferenceAxisType)
            };
        }
        /// <summary>
        /// Translates the position type enum.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.PositionType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.PositionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.PositionType, ModelSetupHistory.V1_0R8.Setup.Enums.PositionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Translates the axis type enum used for ReferenceAxisType.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.AxisType Convert(ModelSetupHistory.V1_0R7.Setup.Enums.AxisType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.AxisType, ModelSetupHistory.V1_0R8.Setup.Enums.AxisType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the alarm list. It is called from the ModelSetup entry point for Alarms, and
        /// the order of alarms is kept.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.AlarmSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.AlarmSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one alarm. Its conditions list and Operator are translated; the enable flags,
        /// SelectedGroupIDs, CountToRaise, Delay and HoldTime are assigned directly.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.AlarmSetup Convert(ModelSetupHistory.V1_0R7.Setup.AlarmSetup setup)
        {
            if (setup == null) return null;

            // No check is made that the IDs in SelectedGroupIDs exist among the converted groups.
            return new ModelSetupHistory.V1_0R8.Setup.AlarmSetup
            {
                ID = setup.ID,
                IsEnabled = setup.IsEnabled,
                IsBuzzerEnabled = setup.IsBuzzerEnabled,
                IsDigitalOutputEnabled = setup.IsDigitalOutputEnabled,
                SelectedGroupIDs = setup.SelectedGroupIDs,
                AlarmConditions = Convert(setup.AlarmConditions),
                Operator = Convert(setup.Operator),
                CountToRaise = setup.CountToRaise,
                Delay = setup.Delay,
                HoldTime = setup.HoldTime
            };
        }
        /// <summary>
        /// Converts the alarm condition list element by element. An empty list gives an empty list.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.AlarmConditionSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.AlarmConditionSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one alarm condition. GateID and IsSignaled are assigned as they are, and the
        /// thickness limit goes through the nullable overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.AlarmConditionSetup Convert(ModelSetupHistory.V1_0R7.Setup.AlarmConditionSetup setup)
        {
            if (setup == null) return null;

            // ThicknessLimitType may be null, and in that case it stays null in the new condition.
            return new ModelSetupHistory.V1_0R8.Setup.AlarmConditionSetup
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }
        /// <summary>
        /// Nullable thickness limit overload: null passes through as null, and any other value is
        /// unwrapped and translated.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.ThicknessLimitType? Convert(ModelSetupHistory.V1_0R7.Setup.Enums.ThicknessLimitType? setup)
        {
            if (setup == null) return null;

            // The builder is keyed on the non-nullable enum types, so Value is passed and the
            // result is lifted back to nullable on return.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.ThicknessLimitType, ModelSetupHistory.V1_0R8.Setup.Enums.ThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup.Value);
        }
        /// <summary>
        /// Translates the operator that combines an alarm's conditions.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.BooleanOperator Convert(ModelSetupHistory.V1_0R7.Setup.Enums.BooleanOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.BooleanOperator, ModelSetupHistory.V1_0R8.Setup.Enums.BooleanOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the digital input list in order, and null entries stay null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.DigitalInputSetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.DigitalInputSetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one digital input. Only InputCommand needs translating; ID and IsEnabled are
        /// assigned as they are.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.DigitalInputSetup Convert(ModelSetupHistory.V1_0R7.Setup.DigitalInputSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.DigitalInputSetup
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }
        /// <summary>
        /// Translates the digital input command enum.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Enums.DigitalInputCommand Convert(ModelSetupHistory.V1_0R7.Setup.Enums.DigitalInputCommand setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Enums.DigitalInputCommand, ModelSetupHistory.V1_0R8.Setup.Enums.DigitalInputCommand>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
        /// <summary>
        /// Converts the specimen. Plate and Pipe are each converted by the overload that matches
        /// their type, and either can be null independently.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.SpecimenSetup Convert(ModelSetupHistory.V1_0R7.Setup.SpecimenSetup setup)
        {
            if (setup == null) return null;

            // A specimen with only a plate keeps Pipe as null, and the reverse holds as well.
            return new ModelSetupHistory.V1_0R8.Setup.SpecimenSetup
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe)
            };
        }
        /// <summary>
        /// Converts a welded part. Only its Weld member is carried over.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.WeldedPartSetup Convert(ModelSetupHistory.V1_0R7.Setup.WeldedPartSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.WeldedPartSetup
            {
                Weld = Convert(setup.Weld)
            };
        }
        /// <summary>
        /// Copies the two weld flags into a new WeldSetup.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.WeldSetup Convert(ModelSetupHistory.V1_0R7.Setup.WeldSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.WeldSetup
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset
            };
        }
        /// <summary>
        /// Converts the conventional technology setup through its single-element connector.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.ConventionalTechnologySetup Convert(ModelSetupHistory.V1_0R7.Setup.ConventionalTechnologySetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
            };
        }
        /// <summary>
        /// Converts a single-element connector. The same overload serves both the conventional and
        /// the phased array setup.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.SingleElementConnectorSetup Convert(ModelSetupHistory.V1_0R7.Setup.SingleElementConnectorSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }
        /// <summary>
        /// Converts the probe assembly list, keeping its order. Both connector types use this
        /// overload.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R8.Setup.ProbeAssemblySetup> Convert(List<ModelSetupHistory.V1_0R7.Setup.ProbeAssemblySetup> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Copies the four probe assembly members. LegCount is assigned without a range check.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.ProbeAssemblySetup Convert(ModelSetupHistory.V1_0R7.Setup.ProbeAssemblySetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.ProbeAssemblySetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount
            };
        }
        /// <summary>
        /// Converts the phased array setup. The single-element connector and the multi-element
        /// connector are each converted separately, and either can be null.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.PhasedArrayTechnologySetup Convert(ModelSetupHistory.V1_0R7.Setup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null) return null;

            // SingleElementConnectorSetup reuses the overload used by ConventionalTechnologySetup,
            // so both paths produce the same shape.
            return new ModelSetupHistory.V1_0R8.Setup.PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
            };
        }
        /// <summary>
        /// Converts a multi-element connector. Its probe assemblies go through the same list
        /// overload as the single-element connector.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.MultiElementConnectorSetup Convert(ModelSetupHistory.V1_0R7.Setup.MultiElementConnectorSetup setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }
        /// <summary>
        /// Converts the creation version. Major, Minor and Build are assigned directly; the nested
        /// BuildType enum is translated.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Version Convert(ModelSetupHistory.V1_0R7.Setup.Version setup)
        {
            if (setup == null) return null;

            return new ModelSetupHistory.V1_0R8.Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }
        /// <summary>
        /// Translates the nested Version.BuildType enum. It is reached only through the Version
        /// overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R8.Setup.Version.BuildType Convert(ModelSetupHistory.V1_0R7.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R7.Setup.Version.BuildType, ModelSetupHistory.V1_0R8.Setup.Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }
    }
}
