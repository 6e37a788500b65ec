/*
 * Converts a V1_0R1 model setup object graph into newly built V1_0R2 objects by recursing through
 * many overloads of one static Convert method. The using aliases import the V1_0R1 types under
 * plain names and the V1_0R2 types under names ending in V1_0R2, so each overload reads as source
 * to target. Control starts at the ModelSetup overload, which passes each child property to the
 * overload that matches its compile-time type, and those overloads descend further in the same
 * way. Class-valued inputs are null-guarded, lists are mapped element by element with Select, and
 * enum values are translated through a BidirectionalEnumDictionary built on each call. There are
 * no fields, so nothing is carried between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using ModelSetupHistory.V1_0R2.Setup;
using ModelSetupHistory.V1_0R2.Setup.Enums;
using AlarmSetup = ModelSetupHistory.V1_0R1.Setup.AlarmSetup;
using AlarmConditionSetup = ModelSetupHistory.V1_0R1.Setup.AlarmConditionSetup;
using AlarmConditionSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.AlarmConditionSetup;
using AlarmSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.AlarmSetup;
using AscanSetup = ModelSetupHistory.V1_0R1.Setup.AscanSetup;
using AscanAppearanceType = ModelSetupHistory.V1_0R1.Setup.Enums.AscanAppearanceType;
using AscanGridColorType = ModelSetupHistory.V1_0R1.Setup.Enums.AscanGridColorType;
using AscanSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.AscanSetup;
using AscanAppearanceTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.AscanAppearanceType;
using AscanGridColorTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.AscanGridColorType;
using BooleanOperator = ModelSetupHistory.V1_0R1.Setup.Enums.BooleanOperator;
using BooleanOperatorV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.BooleanOperator;
using ConventionalTechnologySetup = ModelSetupHistory.V1_0R1.Setup.ConventionalTechnologySetup;
using ConventionalTechnologySetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.ConventionalTechnologySetup;
using CursorsSetup = ModelSetupHistory.V1_0R1.Setup.CursorsSetup;
using CursorMovingMode = ModelSetupHistory.V1_0R1.Setup.Enums.CursorMovingMode;
using CursorMovingModeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.CursorMovingMode;
using CursorsSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.CursorsSetup;
using DataSourceType = ModelSetupHistory.V1_0R1.Setup.Enums.DataSourceType;
using DataSourceTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.DataSourceType;
using DigitalInputCommand = ModelSetupHistory.V1_0R1.Setup.Enums.DigitalInputCommand;
using DigitalInputCommandV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.DigitalInputCommand;
using DigitalInputSetup = ModelSetupHistory.V1_0R1.Setup.DigitalInputSetup;
using DigitalInputSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.DigitalInputSetup;
using GeneralDisplaySetup = ModelSetupHistory.V1_0R1.Setup.GeneralDisplaySetup;
using GeneralDisplaySetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.GeneralDisplaySetup;
using GroupSetup = ModelSetupHistory.V1_0R1.Setup.GroupSetup;
using GroupSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.GroupSetup;
using HardwareInformationSetup = ModelSetupHistory.V1_0R1.Setup.HardwareInformationSetup;
using HardwareInformationSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.HardwareInformationSetup;
using LayoutGroupMode = ModelSetupHistory.V1_0R1.Setup.Enums.LayoutGroupMode;
using LayoutGroupModeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.LayoutGroupMode;
using LayoutScreenMode = ModelSetupHistory.V1_0R1.Setup.Enums.LayoutScreenMode;
using LayoutScreenModeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.LayoutScreenMode;
using LayoutType = ModelSetupHistory.V1_0R1.Setup.Enums.LayoutType;
using LayoutTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.LayoutType;
using ModelSetup = ModelSetupHistory.V1_0R1.Setup.ModelSetup;
using ModelSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.ModelSetup;
using MultiElementConnectorSetup = ModelSetupHistory.V1_0R1.Setup.MultiElementConnectorSetup;
using MultiElementConnectorSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.MultiElementConnectorSetup;
using PalettesSetup = ModelSetupHistory.V1_0R1.Setup.PalettesSetup;
using PalettesSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.PalettesSetup;
using PaletteSetup = ModelSetupHistory.V1_0R1.Setup.PaletteSetup;
using PaletteSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.PaletteSetup;
using PhasedArrayTechnologySetup = ModelSetupHistory.V1_0R1.Setup.PhasedArrayTechnologySetup;
using PhasedArrayTechnologySetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.PhasedArrayTechnologySetup;
using PlatformType = ModelSetupHistory.V1_0R1.Setup.Enums.PlatformType;
using PlatformTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.PlatformType;
using ProbeAssemblySetup = ModelSetupHistory.V1_0R1.Setup.ProbeAssemblySetup;
using ProbeAssemblySetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.ProbeAssemblySetup;
using ReadingSetup = ModelSetupHistory.V1_0R1.Setup.ReadingSetup;
using ReadingType = ModelSetupHistory.V1_0R1.Setup.Enums.ReadingType;
using ReadingSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.ReadingSetup;
using ReadingTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.ReadingType;
using SingleElementConnectorSetup = ModelSetupHistory.V1_0R1.Setup.SingleElementConnectorSetup;
using SingleElementConnectorSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.SingleElementConnectorSetup;
using SoftwareInformationSetup = ModelSetupHistory.V1_0R1.Setup.SoftwareInformationSetup;
using SoftwareInformationSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.SoftwareInformationSetup;
using SpecimenSetup = ModelSetupHistory.V1_0R1.Setup.SpecimenSetup;
using SpecimenSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.SpecimenSetup;
using ThemeType = ModelSetupHistory.V1_0R1.Setup.Enums.ThemeType;
using ThemeTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.ThemeType;
using ThicknessLimitType = ModelSetupHistory.V1_0R1.Setup.Enums.ThicknessLimitType;
using ApplicationType = ModelSetupHistory.V1_0R1.Setup.Enums.ApplicationType;
using ApplicationTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.ApplicationType;
using ModuleType = ModelSetupHistory.V1_0R1.Setup.Enums.ModuleType;
using ModuleTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.ModuleType;
using ThicknessLimitTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.ThicknessLimitType;
using ThicknessSettingsSetup = ModelSetupHistory.V1_0R1.Setup.ThicknessSettingsSetup;
using ThicknessSettingsSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.ThicknessSettingsSetup;
using UltrasoundCorrectionType = ModelSetupHistory.V1_0R1.Setup.Enums.UltrasoundCorrectionType;
using UltrasoundCorrectionTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.UltrasoundCorrectionType;
using UltrasoundUnitType = ModelSetupHistory.V1_0R1.Setup.Enums.UltrasoundUnitType;
using UltrasoundUnitTypeV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Enums.UltrasoundUnitType;
using Version = ModelSetupHistory.V1_0R1.Setup.Version;
using VersionV1_0R2 = ModelSetupHistory.V1_0R2.Setup.Version;
using WeldedPartSetup = ModelSetupHistory.V1_0R1.Setup.WeldedPartSetup;
using WeldedPartSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.WeldedPartSetup;
using WeldSetup = ModelSetupHistory.V1_0R1.Setup.WeldSetup;
using WeldSetupV1_0R2 = ModelSetupHistory.V1_0R2.Setup.WeldSetup;

namespace ModelSetupHistory.V1_0R2
{
    /// <summary>
    /// Every member is a public static overload named Convert. With no fields, each result depends
    /// only on the argument, and calls may run in any order. Because the class is internal, only
    /// code in its own assembly can call it.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Convert <see cref="ModelSetup"/> in <see cref="ModelSetupV1_0R2"/>
        /// </summary>
        public static ModelSetupV1_0R2 Convert(ModelSetup setup)
        {
            // This is where the recursion starts. A null root gives null rather than an empty
            // V1_0R2 setup. Each class-valued overload below repeats the same guard, so a missing
            // part at any depth becomes null in the result instead of throwing when its members
            // are read.
            if (setup == null) return null;

            // Each property is handed to the overload chosen by its compile-time type, so adding a
            // property to either version means adding or reusing a matching overload. Any V1_0R2
            // property that this initializer does not assign keeps the default its own type gives.
            return new ModelSetupV1_0R2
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
                CreationVersion = Convert(setup.CreationVersion)
            };
        }

        /// <summary>
        /// Convert <see cref="CursorsSetup"/> in <see cref="CursorsSetupV1_0R2"/>
        /// </summary>
        public static CursorsSetupV1_0R2 Convert(CursorsSetup setup)
        {
            // A setup with no cursors converts to one whose Cursors is null. It does not get a
            // CursorsSetupV1_0R2 filled with default positions.
            if (setup == null) return null;

            // Only MovingMode is remapped. Its enum overload builds a new
            // BidirectionalEnumDictionary for that one call, and none of the enum overloads caches
            // its dictionary. The ten cursor positions and the two show flags are assigned
            // directly, so each stored position arrives with the same value.
            return new CursorsSetupV1_0R2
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
        /// Convert <see cref="CursorMovingMode"/> in <see cref="CursorMovingModeV1_0R2"/>
        /// </summary>
        public static CursorMovingModeV1_0R2 Convert(CursorMovingMode setup) =>
            new BidirectionalEnumDictionaryBuilder<CursorMovingMode, CursorMovingModeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="GeneralDisplaySetup"/> in <see cref="GeneralDisplaySetupV1_0R2"/>
        /// </summary>
        public static GeneralDisplaySetupV1_0R2 Convert(GeneralDisplaySetup setup)
        {
            // A null display section gives a null GeneralDisplay. Its palettes, layout enums and
            // flags are then not visited at all.
            if (setup == null) return null;

            // PalettesSetup descends into the palette lists, and CurrentLayout, LayoutGroupMode,
            // LayoutScreenMode and Theme each go through their own enum dictionary. CurrentGroupId
            // and CurrentContextId are copied verbatim, and group IDs are also copied verbatim in
            // the GroupSetup overload. An ID that matched a group before conversion therefore
            // still matches it afterwards.
            return new GeneralDisplaySetupV1_0R2
            {
                PalettesSetup = Convert(setup.PalettesSetup),
                CurrentGroupId = setup.CurrentGroupId,
                CurrentContextId = setup.CurrentContextId,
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
        /// Convert <see cref="PalettesSetup"/> in <see cref="PalettesSetupV1_0R2"/>
        /// </summary>
        public static PalettesSetupV1_0R2 Convert(PalettesSetup setup)
        {
            // This guard stops the method before any of the four palette lists is read. A null
            // PalettesSetup therefore gives null, not an object holding four null lists.
            if (setup == null) return null;

            // All four lists use the List<PaletteSetup> overload. A null list stays null, and an
            // empty list becomes a new empty list. A list of three palettes becomes a new list of
            // three converted palettes in the same order, because Select keeps order and ToList
            // materializes it.
            return new PalettesSetupV1_0R2
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes)
            };
        }

        /// <summary>
        /// Convert <see cref="List{PaletteSetup}"/> in <see cref="List{PaletteSetupV1_0R2}"/>
        /// </summary>
        public static List<PaletteSetupV1_0R2> Convert(List<PaletteSetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="PaletteSetup"/> in <see cref="PaletteSetupV1_0R2"/>
        /// </summary>
        public static PaletteSetupV1_0R2 Convert(PaletteSetup setup)
        {
            // This overload is reached once per element through Select in the list overload. A
            // null entry inside a palette list therefore becomes a null entry at the same index
            // and is not dropped, so the list length never changes.
            if (setup == null) return null;

            // MainColors and SpecialColors are assigned as they stand, with no conversion per
            // color. The V1_0R2 palette receives exactly the values read from the old one.
            return new PaletteSetupV1_0R2
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }

        /// <summary>
        /// Convert <see cref="LayoutType"/> in <see cref="LayoutTypeV1_0R2"/>
        /// </summary>
        public static LayoutTypeV1_0R2 Convert(LayoutType setup) =>
            new BidirectionalEnumDictionaryBuilder<LayoutType, LayoutTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="LayoutGroupMode"/> in <see cref="LayoutGroupModeV1_0R2"/>
        /// </summary>
        public static LayoutGroupModeV1_0R2 Convert(LayoutGroupMode setup) =>
            new BidirectionalEnumDictionaryBuilder<LayoutGroupMode, LayoutGroupModeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="LayoutScreenMode"/> in <see cref="LayoutScreenModeV1_0R2"/>
        /// </summary>
        public static LayoutScreenModeV1_0R2 Convert(LayoutScreenMode setup) =>
            new BidirectionalEnumDictionaryBuilder<LayoutScreenMode, LayoutScreenModeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="ThemeType"/> in <see cref="ThemeTypeV1_0R2"/>
        /// </summary>
        public static ThemeTypeV1_0R2 Convert(ThemeType setup) =>
            new BidirectionalEnumDictionaryBuilder<ThemeType, ThemeTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="AscanSetup"/> in <see cref="AscanSetupV1_0R2"/>
        /// </summary>
        public static AscanSetupV1_0R2 Convert(AscanSetup setup)
        {
            // A missing A-scan section converts to a null Ascan. Neither the Appearance mapping
            // nor the GridColor mapping runs in that case.
            if (setup == null) return null;

            // Appearance and GridColor are the only values translated through enum dictionaries,
            // and each builds its own dictionary. The six show flags and both cell quantities are
            // copied unchanged. For example, 10 ultrasound cells and 5 amplitude cells stay 10 and
            // 5.
            return new AscanSetupV1_0R2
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
        /// Convert <see cref="AscanAppearanceType"/> in <see cref="AscanAppearanceTypeV1_0R2"/>
        /// </summary>
        public static AscanAppearanceTypeV1_0R2 Convert(AscanAppearanceType setup) =>
            new BidirectionalEnumDictionaryBuilder<AscanAppearanceType, AscanAppearanceTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="AscanGridColorType"/> in <see cref="AscanGridColorTypeV1_0R2"/>
        /// </summary>
        public static AscanGridColorTypeV1_0R2 Convert(AscanGridColorType setup) =>
            new BidirectionalEnumDictionaryBuilder<AscanGridColorType, AscanGridColorTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="SoftwareInformationSetup"/> in <see cref="SoftwareInformationSetupV1_0R2"/>
        /// </summary>
        public static SoftwareInformationSetupV1_0R2 Convert(SoftwareInformationSetup setup)
        {
            // A null software section gives a null SoftwareInformation, and no application enum
            // lookup happens.
            if (setup == null) return null;

            // ApplicationId is the only enum here and is remapped through a dictionary. The name
            // and the four version numbers pass straight through, so major 2, minor 1, revision 0
            // and build 37 come out as the same four numbers.
            return new SoftwareInformationSetupV1_0R2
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
        /// Convert <see cref="ApplicationType"/> in <see cref="ApplicationTypeV1_0R2"/>
        /// </summary>
        public static ApplicationTypeV1_0R2 Convert(ApplicationType setup) =>
            new BidirectionalEnumDictionaryBuilder<ApplicationType, ApplicationTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="HardwareInformationSetup"/> in <see cref="HardwareInformationSetupV1_0R2"/>
        /// </summary>
        public static HardwareInformationSetupV1_0R2 Convert(HardwareInformationSetup setup)
        {
            // A null hardware section yields null before either identifier is read.
            if (setup == null) return null;

            // ModuleId and PlatformId are both enums. Each converts through a dictionary built
            // inside its own overload, so every hardware section builds two dictionaries.
            return new HardwareInformationSetupV1_0R2
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId)
            };
        }

        /// <summary>
        /// Convert <see cref="ModuleType"/> in <see cref="ModuleTypeV1_0R2"/>
        /// </summary>
        public static ModuleTypeV1_0R2 Convert(ModuleType setup) =>
            new BidirectionalEnumDictionaryBuilder<ModuleType, ModuleTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="PlatformType"/> in <see cref="PlatformTypeV1_0R2"/>
        /// </summary>
        public static PlatformTypeV1_0R2 Convert(PlatformType setup) =>
            new BidirectionalEnumDictionaryBuilder<PlatformType, PlatformTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="List{GroupSetup}"/> in <see cref="List{GroupSetupV1_0R2}"/>
        /// </summary>
        public static List<GroupSetupV1_0R2> Convert(List<GroupSetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="GroupSetup"/> in <see cref="GroupSetupV1_0R2"/>
        /// </summary>
        public static GroupSetupV1_0R2 Convert(GroupSetup setup)
        {
            // This overload is reached once per group from the List<GroupSetup> overload through
            // Select. Null group entries stay null at their positions, and the group count is
            // preserved.
            if (setup == null) return null;

            // ID and CurrentGateID are copied unchanged, so any value elsewhere that equals them
            // still equals them after conversion. UltrasoundCorrectionType, UltrasoundUnitType and
            // DataSource are remapped through their own enum dictionaries. ReadingSetup and
            // ThicknessSettings descend into their overloads, and GatesByContext is assigned as it
            // is, with no mapping step.
            return new GroupSetupV1_0R2
            {
                ID = setup.ID,
                UltrasoundCorrectionType = Convert(setup.UltrasoundCorrectionType),
                UltrasoundUnitType = Convert(setup.UltrasoundUnitType),
                UserName = setup.UserName,
                AutoName = setup.AutoName,
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
                DataSource = Convert(setup.DataSource),
                EnableReferenceDb = setup.EnableReferenceDb,
                GatesByContext = setup.GatesByContext,
                CurrentGateID = setup.CurrentGateID,
                ReadingSetup = Convert(setup.ReadingSetup),
                ThicknessSettings = Convert(setup.ThicknessSettings)
            };
        }

        /// <summary>
        /// Convert <see cref="UltrasoundCorrectionType"/> in <see cref="UltrasoundCorrectionTypeV1_0R2"/>
        /// </summary>
        public static UltrasoundCorrectionTypeV1_0R2 Convert(UltrasoundCorrectionType setup) =>
            new BidirectionalEnumDictionaryBuilder<UltrasoundCorrectionType, UltrasoundCorrectionTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="UltrasoundUnitType"/> in <see cref="UltrasoundUnitTypeV1_0R2"/>
        /// </summary>
        public static UltrasoundUnitTypeV1_0R2 Convert(UltrasoundUnitType setup) =>
            new BidirectionalEnumDictionaryBuilder<UltrasoundUnitType, UltrasoundUnitTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="DataSourceType"/> in <see cref="DataSourceTypeV1_0R2"/>
        /// </summary>
        public static DataSourceTypeV1_0R2 Convert(DataSourceType setup) =>
            new BidirectionalEnumDictionaryBuilder<DataSourceType, DataSourceTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="ReadingSetup"/> in <see cref="ReadingSetupV1_0R2"/>
        /// </summary>
        public static ReadingSetupV1_0R2 Convert(ReadingSetup setup)
        {
            // A group without a reading setup gets a null ReadingSetup. Neither the nested
            // Readings lists nor ReadingListId is read in that case.
            if (setup == null) return null;

            // Readings is a list of lists. The outer list overload maps each row through the inner
            // list overload, and that overload maps each ReadingType through the enum overload,
            // which builds a new dictionary per reading. Rows holding 3 and 2 readings become rows
            // of 3 and 2 converted readings, and a null row stays null. ReadingListId is copied
            // unchanged.
            return new ReadingSetupV1_0R2
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }

        /// <summary>
        /// Convert <see cref="List{List{ReadingType}}"/> in <see cref="List{List{ReadingTypeV1_0R2}}"/>
        /// </summary>
        public static List<List<ReadingTypeV1_0R2>> Convert(List<List<ReadingType>> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="List{ReadingType}"/> in <see cref="List{ReadingTypeV1_0R2}"/>
        /// </summary>
        public static List<ReadingTypeV1_0R2> Convert(List<ReadingType> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="ReadingType"/> in <see cref="ReadingTypeV1_0R2"/>
        /// </summary>
        public static ReadingTypeV1_0R2 Convert(ReadingType setup) =>
            new BidirectionalEnumDictionaryBuilder<ReadingType, ReadingTypeV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="ThicknessSettingsSetup"/> in <see cref="ThicknessSettingsSetupV1_0R2"/>
        /// </summary>
        public static ThicknessSettingsSetupV1_0R2 Convert(ThicknessSettingsSetup setup)
        {
            // A null thickness section gives a null ThicknessSettings on the converted group.
            if (setup == null) return null;

            // Both limits are copied as stored, with no rescaling or reordering. A range of 2 to
            // 50 stays 2 to 50.
            return new ThicknessSettingsSetupV1_0R2
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness
            };
        }

        /// <summary>
        /// Convert <see cref="List{AlarmSetup}"/> in <see cref="List{AlarmSetupV1_0R2}"/>
        /// </summary>
        public static List<AlarmSetupV1_0R2> Convert(List<AlarmSetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="AlarmSetup"/> in <see cref="AlarmSetupV1_0R2"/>
        /// </summary>
        public static AlarmSetupV1_0R2 Convert(AlarmSetup setup)
        {
            // This overload is reached per alarm through the List<AlarmSetup> overload. A null
            // alarm entry stays a null entry, so the alarm indices keep their positions.
            if (setup == null) return null;

            // SelectedGroupIDs is assigned directly rather than mapped, so its entries are the
            // same ID values as before. AlarmConditions goes through the condition list overload,
            // and Operator goes through its own enum dictionary. CountToRaise, Delay and HoldTime
            // are copied unchanged, as are the three enable flags.
            return new AlarmSetupV1_0R2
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
        /// Convert <see cref="List{AlarmConditionSetup}"/> in <see cref="List{AlarmConditionSetupV1_0R2}"/>
        /// </summary>
        public static List<AlarmConditionSetupV1_0R2> Convert(List<AlarmConditionSetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="AlarmConditionSetup"/> in <see cref="AlarmConditionSetupV1_0R2"/>
        /// </summary>
        public static AlarmConditionSetupV1_0R2 Convert(AlarmConditionSetup setup)
        {
            // A null condition entry stays null in the converted list. Its GateID and limit are
            // then not read.
            if (setup == null) return null;

            // ThicknessLimitType has only one overload, and it takes a nullable value. A condition
            // without a limit therefore keeps null, and a dictionary is built and consulted only
            // when a value is present. GateID is copied verbatim, and IsSignaled is copied with
            // it.
            return new AlarmConditionSetupV1_0R2
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }

        /// <summary>
        /// Convert <see cref="ThicknessLimitType"/> in <see cref="ThicknessLimitTypeV1_0R2"/>
        /// </summary>
        public static ThicknessLimitTypeV1_0R2? Convert(ThicknessLimitType? setup) =>
            setup == null
                ? (ThicknessLimitTypeV1_0R2?)null
                : new BidirectionalEnumDictionaryBuilder<ThicknessLimitType, ThicknessLimitTypeV1_0R2>()
                    .AutomaticFill()
                    .BuildBidirectionalDictionary()
                    .Convert(setup.Value);

        /// <summary>
        /// Convert <see cref="BooleanOperator"/> in <see cref="BooleanOperatorV1_0R2"/>
        /// </summary>
        public static BooleanOperatorV1_0R2 Convert(BooleanOperator setup) =>
            new BidirectionalEnumDictionaryBuilder<BooleanOperator, BooleanOperatorV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="List{DigitalInputSetup}"/> in <see cref="List{DigitalInputSetupV1_0R2}"/>
        /// </summary>
        public static List<DigitalInputSetupV1_0R2> Convert(List<DigitalInputSetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="DigitalInputSetup"/> in <see cref="DigitalInputSetupV1_0R2"/>
        /// </summary>
        public static DigitalInputSetupV1_0R2 Convert(DigitalInputSetup setup)
        {
            // This overload is reached per entry from the digital-input list overload. Null
            // entries are kept as null at the same positions.
            if (setup == null) return null;

            // InputCommand is the only field translated through an enum dictionary. ID and
            // IsEnabled pass through unchanged.
            return new DigitalInputSetupV1_0R2
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }

        /// <summary>
        /// Convert <see cref="DigitalInputCommand"/> in <see cref="DigitalInputCommandV1_0R2"/>
        /// </summary>
        public static DigitalInputCommandV1_0R2 Convert(DigitalInputCommand setup) =>
            new BidirectionalEnumDictionaryBuilder<DigitalInputCommand, DigitalInputCommandV1_0R2>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);

        /// <summary>
        /// Convert <see cref="SpecimenSetup"/> in <see cref="SpecimenSetupV1_0R2"/>
        /// </summary>
        public static SpecimenSetupV1_0R2 Convert(SpecimenSetup setup)
        {
            // A null specimen gives a null Specimen, so neither Plate nor Pipe is converted.
            if (setup == null) return null;

            // Plate and Pipe both go through the WeldedPartSetup overload. Each converted part is
            // a fresh WeldedPartSetupV1_0R2 that carries only its Weld, and either one can be null
            // on its own without affecting the other.
            return new SpecimenSetupV1_0R2
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe)
            };
        }

        /// <summary>
        /// Convert <see cref="WeldedPartSetup"/> in <see cref="WeldedPartSetupV1_0R2"/>
        /// </summary>
        public static WeldedPartSetupV1_0R2 Convert(WeldedPartSetup setup)
        {
            // A null plate or pipe stays null. The Weld beneath it is then not visited.
            if (setup == null) return null;

            // Weld is the only property this overload transfers. A part whose Weld is null
            // converts to a part whose Weld is null.
            return new WeldedPartSetupV1_0R2
            {
                Weld = Convert(setup.Weld)
            };
        }

        /// <summary>
        /// Convert <see cref="WeldSetup"/> in <see cref="WeldSetupV1_0R2"/>
        /// </summary>
        public static WeldSetupV1_0R2 Convert(WeldSetup setup)
        {
            // A missing weld converts to null, not to a weld with both flags false.
            if (setup == null) return null;

            // HasRoot and HasOffset are copied as they are, and this initializer sets nothing else
            // on the new weld.
            return new WeldSetupV1_0R2
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset
            };
        }

        /// <summary>
        /// Convert <see cref="ConventionalTechnologySetup"/> in <see cref="ConventionalTechnologySetupV1_0R2"/>
        /// </summary>
        public static ConventionalTechnologySetupV1_0R2 Convert(ConventionalTechnologySetup setup)
        {
            // A null conventional section gives null, and its single-element connector is not
            // visited.
            if (setup == null) return null;

            // This branch holds only a single-element connector. It converts through the same
            // overload that the phased-array branch uses for its own single-element connector.
            return new ConventionalTechnologySetupV1_0R2
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
            };
        }

        /// <summary>
        /// Convert <see cref="SingleElementConnectorSetup"/> in <see cref="SingleElementConnectorSetupV1_0R2"/>
        /// </summary>
        public static SingleElementConnectorSetupV1_0R2 Convert(SingleElementConnectorSetup setup)
        {
            // A null connector gives null, and its probe-assembly list is not touched.
            if (setup == null) return null;

            // ProbeAssembliesSetup goes through the probe-assembly list overload, which keeps
            // count and order. Two assemblies on the connector give two converted assemblies in
            // the same order, and a null list stays null.
            return new SingleElementConnectorSetupV1_0R2
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Convert <see cref="List{ProbeAssemblySetup}"/> in <see cref="List{ProbeAssemblySetupV1_0R2}"/>
        /// </summary>
        public static List<ProbeAssemblySetupV1_0R2> Convert(List<ProbeAssemblySetup> setup) => setup?.Select(Convert).ToList();

        /// <summary>
        /// Convert <see cref="ProbeAssemblySetup"/> in <see cref="ProbeAssemblySetupV1_0R2"/>
        /// </summary>
        public static ProbeAssemblySetupV1_0R2 Convert(ProbeAssemblySetup setup)
        {
            // This overload is reached once per assembly from the list overload that both
            // connector kinds share. A null assembly entry stays null in place.
            if (setup == null) return null;

            // ConnectorIdentifier, the two flags and LegCount are copied unchanged, with no
            // mapping, so a LegCount of 2 stays 2.
            return new ProbeAssemblySetupV1_0R2
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount
            };
        }

        /// <summary>
        /// Convert <see cref="PhasedArrayTechnologySetup"/> in <see cref="PhasedArrayTechnologySetupV1_0R2"/>
        /// </summary>
        public static PhasedArrayTechnologySetupV1_0R2 Convert(PhasedArrayTechnologySetup setup)
        {
            // A null phased-array section gives null, and neither connector is converted.
            if (setup == null) return null;

            // This section can carry both connector kinds. Each is converted separately, and
            // either may be null without affecting the other.
            return new PhasedArrayTechnologySetupV1_0R2
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
            };
        }

        /// <summary>
        /// Convert <see cref="MultiElementConnectorSetup"/> in <see cref="MultiElementConnectorSetupV1_0R2"/>
        /// </summary>
        public static MultiElementConnectorSetupV1_0R2 Convert(MultiElementConnectorSetup setup)
        {
            // A null multi-element connector gives null, and its assemblies are not read.
            if (setup == null) return null;

            // This uses the same probe-assembly list overload as the single-element connector.
            // Assemblies on either connector kind are therefore converted by identical rules.
            return new MultiElementConnectorSetupV1_0R2
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Convert <see cref="Version"/> in <see cref="VersionV1_0R2"/>
        /// </summary>
        public static VersionV1_0R2 Convert(Version setup)
        {
            // This converts the root's CreationVersion. A setup with no recorded version gets a
            // null CreationVersion.
            if (setup == null) return null;

            // Major, Minor and Build are copied, while Type, the nested BuildType enum, is mapped
            // through a dictionary built for that call. A version 1.0 with build 5 comes out as
            // major 1, minor 0 and build 5.
            return new VersionV1_0R2
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// Convert <see cref="Version.BuildType"/> in <see cref="VersionV1_0R2.BuildType"/>
        /// </summary>
        public static VersionV1_0R2.BuildType Convert(Version.BuildType setup) =>
            new BidirectionalEnumDictionaryBuilder<Version.BuildType, VersionV1_0R2.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
    }
}
