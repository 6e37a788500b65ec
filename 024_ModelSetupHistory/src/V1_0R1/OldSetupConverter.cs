/*
 * Converts a V1_0R0 model setup object graph into the matching V1_0R1 types through a tree of
 * static Convert overloads, one per source type; C# overload resolution picks each overload from
 * the static type of the argument. The top-level model converter hands each section to its own
 * converter, and those call list converters (Select(Convert).ToList()) and leaf enum converters.
 * Each class-typed and list converter returns null for null input, so a missing section stays
 * missing. Enum values are mapped with a BaseUtil.Net bidirectional dictionary, while scalars,
 * strings and id lists are assigned directly. The class holds no state, so calls may come in any
 * order.
 */
using System.Linq;
using ModelSetupHistory.V1_0R1.Setup;
using ModelSetupHistory.V1_0R1.Setup.Enums;
using ApplicationId = ModelSetupHistory.V1_0R1.Setup.Enums.ApplicationType;
using DigitalInputCommand = ModelSetupHistory.V1_0R1.Setup.Enums.DigitalInputCommand;
using LayoutType = ModelSetupHistory.V1_0R1.Setup.Enums.LayoutType;
using ModuleId = ModelSetupHistory.V1_0R1.Setup.Enums.ModuleType;
using UnitSystem = ModelSetupHistory.V1_0R1.Setup.Enums.UnitSystem;
using UltrasoundUnitType = ModelSetupHistory.V1_0R1.Setup.Enums.UltrasoundUnitType;
using PlatformId = ModelSetupHistory.V1_0R1.Setup.Enums.PlatformType;

namespace ModelSetupHistory.V1_0R1
{
    /// <summary>
    /// Every member is a static Convert overload with no shared fields, so any one can be called on
    /// its own. Adding a V1_0R0 section means adding an overload whose parameter type matches it;
    /// otherwise the initializer line that calls Convert on it will not compile.
    /// </summary>
    internal static class OldSetupConverter
    {
        #region V1.0R0
        
        #region ModelSetup

        /// <summary>
        /// Returns null for a null model. Otherwise it builds the new model by sending each section
        /// through its own overload, so a null section in the source comes back as a null section
        /// rather than a default object.
        /// </summary>
        public static ModelSetup Convert(V1_0R0.Setup.ModelSetup setup)
        {
            if (setup == null) return null;

            // CreationVersion is copied field by field from setup.Version, which is read without a
            // null check, so the source model must carry a version. Type is a plain numeric cast
            // rather than a dictionary mapping, so Version.BuildType must keep the same underlying
            // values as the old build type: an old value of 2 becomes whichever new member has the
            // value 2.
            return new ModelSetup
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
                CreationVersion = new Version {Major = setup.Version.Major, 
                    Minor = setup.Version.Minor, 
                    Type = (Version.BuildType) setup.Version.Type, 
                    Build = setup.Version.Build}
            };
        }

        #endregion

        #region Setup

        #region CursorsSetup

        /// <summary>
        /// Positions and show flags are assigned as they are. Only MovingMode is an enum, so only
        /// it goes through a mapping overload.
        /// </summary>
        public static CursorsSetup Convert(V1_0R0.Setup.CursorsSetup setup)
        {
            if (setup == null) return null;

            return new CursorsSetup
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
        /// Maps the old enum to the new one with a BaseUtil.Net bidirectional dictionary, filled by
        /// AutomaticFill and built fresh on every call. What happens to a value with no counterpart
        /// is decided by that library. The other enum overloads in this class follow the same
        /// pattern.
        /// </summary>
        public static CursorMovingMode Convert(V1_0R0.Setup.Enums.CursorMovingMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.CursorMovingMode,
                    CursorMovingMode>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion

        #region GeneralDisplaySetup

        /// <summary>
        /// Palettes, layout, group and screen modes, unit system and theme go through their
        /// converters. Ids, flags, notes, header and SaveDateTime are assigned unchanged.
        /// </summary>
        public static GeneralDisplaySetup Convert(V1_0R0.Setup.GeneralDisplaySetup setup)
        {
            if (setup == null) return null;

            return new GeneralDisplaySetup
            {
                PalettesSetup = Convert(setup.PalettesSetup),
                CurrentGroupId = setup.CurrentGroupId,
                CurrentContextId = setup.CurrentContextId,
                CurrentLayout = Convert(setup.CurrentLayout),
                LayoutGroupMode = Convert(setup.LayoutGroupMode),
                LayoutScreenMode = Convert(setup.LayoutScreenMode),
                ShowIndicationTable = setup.ShowIndicationTable,
                UnitSystem = Convert(setup.UnitSystem),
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

        #region PaletteSetups

        /// <summary>
        /// Each of the four palette families is a list, so each goes through the list overload and
        /// keeps its element order and count.
        /// </summary>
        public static PalettesSetup Convert(V1_0R0.Setup.PalettesSetup setup)
        {
            if (setup == null) return null;

            return new PalettesSetup
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes)
            };
        }

        /// <summary>
        /// Select(Convert) binds to the single-palette overload by element type. The result has the
        /// same count and order, and a null element becomes a null entry: [p1, null, p2] gives
        /// three entries with the middle one null. The other list overloads in this class behave
        /// the same way.
        /// </summary>
        public static System.Collections.Generic.List<PaletteSetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.PaletteSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are assigned directly, with no per-colour conversion step.
        /// </summary>
        public static PaletteSetup Convert(V1_0R0.Setup.PaletteSetup setup)
        {
            if (setup == null) return null;

            return new PaletteSetup
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }

        #endregion

        #endregion

        /// <summary>
        /// LayoutType names the V1_0R1 enum through the alias at the top of the file, while the
        /// parameter spells out the V1_0R0 enum in full.
        /// </summary>
        public static LayoutType Convert(V1_0R0.Setup.Enums.LayoutType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.LayoutType,
                    LayoutType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static LayoutGroupMode Convert(V1_0R0.Setup.Enums.LayoutGroupMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.LayoutGroupMode,
                    LayoutGroupMode>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static LayoutScreenMode Convert(V1_0R0.Setup.Enums.LayoutScreenMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.LayoutScreenMode,
                    LayoutScreenMode>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// UnitSystem here is the V1_0R1 alias; the source enum is named through its full V1_0R0
        /// path.
        /// </summary>
        public static UnitSystem Convert(V1_0R0.Setup.Enums.UnitSystem setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.UnitSystem,
                    UnitSystem>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static ThemeType Convert(V1_0R0.Setup.Enums.ThemeType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.ThemeType,
                    ThemeType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #region AscanSetup

        /// <summary>
        /// Appearance and GridColor go through their enum overloads. The show flags and the two
        /// cell quantities are copied without range checks.
        /// </summary>
        public static AscanSetup Convert(V1_0R0.Setup.AscanSetup setup)
        {
            if (setup == null) return null;

            return new AscanSetup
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

        public static AscanAppearanceType Convert(V1_0R0.Setup.Enums.AscanAppearanceType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.AscanAppearanceType,
                    AscanAppearanceType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static AscanGridColorType Convert(V1_0R0.Setup.Enums.AscanGridColorType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.AscanGridColorType,
                    AscanGridColorType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion

        /// <summary>
        /// Only ApplicationId needs mapping, into the type aliased as ApplicationId. The name and
        /// the four version numbers are copied unchanged.
        /// </summary>
        public static SoftwareInformationSetup Convert(V1_0R0.Setup.SoftwareInformationSetup setup)
        {
            if (setup == null) return null;

            return new SoftwareInformationSetup
            {
                ApplicationId = Convert(setup.ApplicationId),
                ApplicationName = setup.ApplicationName,
                MajorVersion = setup.MajorVersion,
                MinorVersion = setup.MinorVersion,
                RevisionVersion = setup.RevisionVersion,
                BuildVersion = setup.BuildVersion
            };
        }

        public static ApplicationId Convert(V1_0R0.Setup.Enums.ApplicationType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.ApplicationType,
                    ApplicationId>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ModuleId and PlatformId are both enums, mapped into the types aliased as ModuleId and
        /// PlatformId.
        /// </summary>
        public static HardwareInformationSetup Convert(V1_0R0.Setup.HardwareInformationSetup setup)
        {
            if (setup == null) return null;

            return new HardwareInformationSetup
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId)
            };
        }

        public static ModuleId Convert(V1_0R0.Setup.Enums.ModuleType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.ModuleType,
                    ModuleId>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static PlatformId Convert(V1_0R0.Setup.Enums.PlatformType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.PlatformType,
                    PlatformId>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Converts every group in order; a null group becomes a null entry at the same index.
        /// </summary>
        public static System.Collections.Generic.List<GroupSetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.GroupSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        #region GroupSetup

        /// <summary>
        /// The correction type, unit type and data source are mapped through enum overloads.
        /// GatesByContext is assigned without passing through any Convert overload. ReadingSetup
        /// and ThicknessSettings go through their own converters, which return null for null.
        /// </summary>
        public static GroupSetup Convert(V1_0R0.Setup.GroupSetup setup)
        {
            if (setup == null) return null;

            return new GroupSetup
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

        public static UltrasoundCorrectionType Convert(V1_0R0.Setup.Enums.UltrasoundCorrectionType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.UltrasoundCorrectionType,
                    UltrasoundCorrectionType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static UltrasoundUnitType Convert(V1_0R0.Setup.Enums.UltrasoundUnitType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.UltrasoundUnitType,
                    UltrasoundUnitType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static DataSourceType Convert(V1_0R0.Setup.Enums.DataSourceType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.DataSourceType,
                    DataSourceType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #region ReadingSetup

        /// <summary>
        /// ReadingListId is copied unchanged. Readings goes through the nested-list overload.
        /// </summary>
        public static ReadingSetup Convert(V1_0R0.Setup.ReadingSetup setup)
        {
            if (setup == null) return null;

            return new ReadingSetup
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }

        /// <summary>
        /// Readings is a list of lists. The outer Select binds Convert to the inner-list overload,
        /// which in turn maps each ReadingType, so [[a, b], [c]] becomes two lists holding two and
        /// one mapped readings in the same order. A null inner list stays null.
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.List<ReadingType>> Convert(System.Collections.Generic.List<System.Collections.Generic.List<V1_0R0.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        public static System.Collections.Generic.List<ReadingType> Convert(System.Collections.Generic.List<V1_0R0.Setup.Enums.ReadingType> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        public static ReadingType Convert(V1_0R0.Setup.Enums.ReadingType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.ReadingType,
                    ReadingType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion

        #region ThicknessSettingsSetup

        /// <summary>
        /// Minimum and maximum are copied as they are, with no check that the minimum lies below
        /// the maximum.
        /// </summary>
        public static ThicknessSettingsSetup Convert(V1_0R0.Setup.ThicknessSettingsSetup setup)
        {
            if (setup == null) return null;

            return new ThicknessSettingsSetup
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness
            };
        }

        #endregion

        #endregion

        #region AlarmSetup

        /// <summary>
        /// Keeps one converted alarm per source alarm, in source order.
        /// </summary>
        public static System.Collections.Generic.List<AlarmSetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.AlarmSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SelectedGroupIDs is assigned without conversion. AlarmConditions goes through the list
        /// overload and Operator through the BooleanOperator mapping. CountToRaise, Delay and
        /// HoldTime are copied as they are.
        /// </summary>
        public static AlarmSetup Convert(V1_0R0.Setup.AlarmSetup setup)
        {
            if (setup == null) return null;
            
            return new AlarmSetup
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
        
        public static System.Collections.Generic.List<AlarmConditionSetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.AlarmConditionSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }
        
        /// <summary>
        /// GateID and IsSignaled are copied directly. ThicknessLimitType goes through the nullable
        /// overload, so an unset limit stays unset.
        /// </summary>
        public static AlarmConditionSetup Convert(V1_0R0.Setup.AlarmConditionSetup setup)
        {
            if (setup == null) return null;
            
            return new AlarmConditionSetup
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }
        
        /// <summary>
        /// An absent limit stays null instead of being mapped to a default member. Only a present
        /// value is looked up, through setup.Value.
        /// </summary>
        public static ThicknessLimitType? Convert(V1_0R0.Setup.Enums.ThicknessLimitType? setup)
        {
            if (!setup.HasValue)
                return null;
            
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.ThicknessLimitType,
                    ThicknessLimitType>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }
        
        public static BooleanOperator Convert(V1_0R0.Setup.Enums.BooleanOperator setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.BooleanOperator,
                    BooleanOperator>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion

        #region DigitalInputSetup

        /// <summary>
        /// Keeps one converted digital input per source entry, in source order.
        /// </summary>
        public static System.Collections.Generic.List<DigitalInputSetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.DigitalInputSetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }
        
        /// <summary>
        /// Only InputCommand needs mapping. ID and IsEnabled are copied unchanged.
        /// </summary>
        public static DigitalInputSetup Convert(V1_0R0.Setup.DigitalInputSetup setup)
        {
            if (setup == null) return null;
            
            return new DigitalInputSetup
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }
        
        /// <summary>
        /// DigitalInputCommand names the V1_0R1 enum through the alias at the top of the file.
        /// </summary>
        public static DigitalInputCommand Convert(V1_0R0.Setup.Enums.DigitalInputCommand setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<
                    V1_0R0.Setup.Enums.DigitalInputCommand,
                    DigitalInputCommand>().AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion

        #region SpecimenSetup

        /// <summary>
        /// Plate and Pipe each go through the Convert overload that matches its V1_0R0 type. Either
        /// one may be null independently of the other.
        /// </summary>
        public static SpecimenSetup Convert(V1_0R0.Setup.SpecimenSetup setup)
        {
            if (setup == null) return null;

            return new SpecimenSetup
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe)
            };
        }

        #region WeldedPartSetup

        /// <summary>
        /// The new welded part holds only Weld, and a null weld stays null.
        /// </summary>
        public static WeldedPartSetup Convert(V1_0R0.Setup.WeldedPartSetup setup)
        {
            if (setup == null) return null;

            return new WeldedPartSetup
            {
                Weld = Convert(setup.Weld)
            };
        }

        /// <summary>
        /// HasRoot and HasOffset are the only weld fields carried over.
        /// </summary>
        public static WeldSetup Convert(V1_0R0.Setup.WeldSetup setup)
        {
            if (setup == null) return null;

            return new WeldSetup
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset
            };
        }

        #endregion

        #endregion

        #region ConventionalTechnologySetup

        /// <summary>
        /// Carries only the single-element connector part, which is null when the source has none.
        /// </summary>
        public static ConventionalTechnologySetup Convert(V1_0R0.Setup.ConventionalTechnologySetup setup)
        {
            if (setup == null) return null;

            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
            };
        }

        #region SingleElementConnectorSetup

        /// <summary>
        /// ProbeAssembliesSetup goes through the list overload below, keeping one entry per
        /// assembly in source order.
        /// </summary>
        public static SingleElementConnectorSetup Convert(V1_0R0.Setup.SingleElementConnectorSetup setup)
        {
            if (setup == null) return null;

            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        #region ProbeAssemblySetup

        public static System.Collections.Generic.List<ProbeAssemblySetup> Convert(System.Collections.Generic.List<V1_0R0.Setup.ProbeAssemblySetup> setup)
        {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier, the receiver and centred flags, and LegCount are copied without
        /// conversion.
        /// </summary>
        public static ProbeAssemblySetup Convert(V1_0R0.Setup.ProbeAssemblySetup setup)
        {
            if (setup == null) return null;

            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount
            };
        }

        #endregion

        #endregion

        #endregion

        #region PhasedArrayTechnologySetup

        /// <summary>
        /// The single-element part uses the same converter as the conventional setup, so both
        /// technologies convert single-element assemblies identically. The multi-element part has
        /// its own overload.
        /// </summary>
        public static PhasedArrayTechnologySetup Convert(V1_0R0.Setup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null) return null;

            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
            };
        }
        
        #region MultiElementConnectorSetup

        /// <summary>
        /// ProbeAssembliesSetup goes through whichever list overload matches its V1_0R0 element
        /// type.
        /// </summary>
        public static MultiElementConnectorSetup Convert(V1_0R0.Setup.MultiElementConnectorSetup setup)
        {
            if (setup == null) return null;

            return new MultiElementConnectorSetup {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
