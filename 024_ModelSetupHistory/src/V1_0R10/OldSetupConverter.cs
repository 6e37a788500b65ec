/*
 * Turns a V1_0R9 model setup object graph into the matching V1_0R10 graph by walking it from the
 * top down, with one Convert overload per type. The compiler picks each nested call from the
 * static type of the old property. ModelSetup therefore fans out into the cursor, display, A-scan,
 * information, group, alarm, input, specimen and technology branches, and each branch recurses
 * until it reaches plain values or enums. Reference inputs that are null come back as null, lists
 * are rebuilt element by element, and enums are mapped either through a bidirectional enum
 * dictionary or by matching member names. The class keeps no state between calls, so any overload
 * can be called on its own for a subtree.
 */
namespace ModelSetupHistory.V1_0R10
{
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net;
    using ModelSetupHistory.V1_0R10.Setup;
    using ModelSetupHistory.V1_0R10.Setup.Enums;
    using OldSetup = ModelSetupHistory.V1_0R9.Setup;
    using OldSetupEnum = ModelSetupHistory.V1_0R9.Setup.Enums;

    /// <summary>
    /// Static class with no fields, made only of public Convert overloads. A property of the new
    /// model that no parent initializer assigns stays at the new type's default, because nothing
    /// here copies it implicitly.
    /// </summary>
    internal static class OldSetupConverter
    {
        #region ModelSetup

        /// <summary>
        /// Root conversion: each property of the new ModelSetup is filled from the old property of
        /// the same name. SaveFileName is copied as it is, and every other property goes through
        /// the overload for its old type. Any exception thrown by a nested conversion propagates
        /// out of the initializer, so no partially filled ModelSetup is returned.
        /// </summary>
        public static ModelSetup Convert(OldSetup.ModelSetup setup)
        {
            // A missing setup converts to null rather than to an empty ModelSetup. The same
            // null-in, null-out rule is repeated in every reference-type overload below, so
            // callers must null-check each converted child.
            if (setup == null)
            {
                return null;
            }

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
                SaveFileName = setup.SaveFileName,
                CreationVersion = Convert(setup.CreationVersion),
            };
        }

        #endregion ModelSetup

        #region CursorsSetup

        /// <summary>
        /// Only MovingMode needs an enum conversion. All cursor positions and both show flags are
        /// assigned as they are, with no scaling or unit change between versions.
        /// </summary>
        public static CursorsSetup Convert(OldSetup.CursorsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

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
                ShowCursorValues = setup.ShowCursorValues,
            };
        }

        /// <summary>
        /// Maps the cursor moving mode through a bidirectional dictionary between the old and new
        /// enum types. A new builder and dictionary are created and discarded on every call,
        /// because nothing in this class caches them, so each enum field of a setup rebuilds its
        /// table.
        /// </summary>
        public static CursorMovingMode Convert(OldSetupEnum.CursorMovingMode setup)
        {
            // Convert is called on the built dictionary and not on the builder, so
            // BuildBidirectionalDictionary has to come after AutomaticFill and before Convert in
            // this chain. The same three-step chain recurs in every dictionary-based enum overload
            // below.
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.CursorMovingMode, CursorMovingMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion CursorsSetup

        #region GeneralDisplaySetup

        /// <summary>
        /// Layout, layout group mode, layout screen mode and theme go through enum overloads, and
        /// PalettesSetup recurses into the palette lists. The flags, SaveDateTime, Notes and Header
        /// are assigned without conversion.
        /// </summary>
        public static GeneralDisplaySetup Convert(OldSetup.GeneralDisplaySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new GeneralDisplaySetup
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
                Header = setup.Header,
            };
        }

        #region PalettesSetup

        /// <summary>
        /// Each of the five palette families is a list converted by the list overload below. A null
        /// family stays null, while an empty one becomes a new empty list.
        /// </summary>
        public static PalettesSetup Convert(OldSetup.PalettesSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PalettesSetup
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes),
                TFMAmplitudePalettes = Convert(setup.TFMAmplitudePalettes),
            };
        }

        /// <summary>
        /// Rebuilds a palette list with the same order and count. The method group passed to Select
        /// resolves to the single-palette overload by element type. A null element becomes a null
        /// entry instead of being dropped, so [a, null, b] yields [a', null, b'].
        /// </summary>
        public static List<PaletteSetup> Convert(List<OldSetup.PaletteSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            // ToList runs the conversion at once, so later additions to or removals from the old
            // list do not show up in the returned list.
            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are assigned directly with no conversion, so the color data
        /// keeps the content it had in the old palette.
        /// </summary>
        public static PaletteSetup Convert(OldSetup.PaletteSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PaletteSetup
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors,
            };
        }
        #endregion PalettesSetup

        #region LayoutType

        /// <summary>
        /// Unlike most enum overloads here, layout types are matched by member name. The old
        /// value's ToString is parsed into LayoutType, and a name missing from the new enum falls
        /// back to default(LayoutType), the value zero. For example, if the old enum had a member
        /// named Q and LayoutType has none, the result is (LayoutType)0.
        /// </summary>
        public static LayoutType Convert(OldSetupEnum.LayoutType setup)
        {
            // This TryParse overload is case-sensitive, so a name that differs only in letter case
            // also falls back to zero. An old value with no named member prints as digits, and
            // TryParse accepts numeric strings, so such a value carries over as the same number
            // even if LayoutType defines nothing for it.
            return System.Enum.TryParse(setup.ToString(), out LayoutType value) ? value : default(LayoutType);
        }

        #endregion LayoutType

        #region LayoutGroupMode

        /// <summary>
        /// Layout group mode uses the dictionary chain, so its result depends only on the input
        /// value and not on any other field of the display setup.
        /// </summary>
        public static LayoutGroupMode Convert(OldSetupEnum.LayoutGroupMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.LayoutGroupMode, LayoutGroupMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion LayoutGroupMode

        #region LayoutScreenMode

        /// <summary>
        /// Layout screen mode is mapped the same way, independently of the group mode converted
        /// just before it.
        /// </summary>
        public static LayoutScreenMode Convert(OldSetupEnum.LayoutScreenMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.LayoutScreenMode, LayoutScreenMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion LayoutScreenMode

        #region ThemeType

        /// <summary>
        /// Theme is mapped through its own dictionary built for this one call.
        /// </summary>
        public static ThemeType Convert(OldSetupEnum.ThemeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.ThemeType, ThemeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion ThemeType

        #endregion GeneralDisplaySetup

        #region AscanSetup

        /// <summary>
        /// Appearance and GridColor are the two enum fields. The show flags and both cell
        /// quantities are assigned unchanged, and no range limit of the new model is checked here.
        /// </summary>
        public static AscanSetup Convert(OldSetup.AscanSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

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
                GridColor = Convert(setup.GridColor),
            };
        }

        #region AscanAppearanceType

        /// <summary>
        /// Maps the A-scan appearance with the dictionary chain.
        /// </summary>
        public static AscanAppearanceType Convert(OldSetupEnum.AscanAppearanceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.AscanAppearanceType, AscanAppearanceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
        #endregion AscanAppearanceType

        #region AscanGridColorType

        /// <summary>
        /// Maps the A-scan grid color with the dictionary chain.
        /// </summary>
        public static AscanGridColorType Convert(OldSetupEnum.AscanGridColorType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.AscanGridColorType, AscanGridColorType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
        #endregion AscanGridColorType

        #endregion AscanSetup

        #region SoftwareInformationSetup

        /// <summary>
        /// ApplicationId is the only converted field. The name and the four version numbers are
        /// copied as they are, so they still describe the software recorded in the old setup and
        /// not the code running this conversion.
        /// </summary>
        public static SoftwareInformationSetup Convert(OldSetup.SoftwareInformationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SoftwareInformationSetup
            {
                ApplicationId = Convert(setup.ApplicationId),
                ApplicationName = setup.ApplicationName,
                MajorVersion = setup.MajorVersion,
                MinorVersion = setup.MinorVersion,
                RevisionVersion = setup.RevisionVersion,
                BuildVersion = setup.BuildVersion,
            };
        }

        #region ApplicationType

        public static ApplicationType Convert(OldSetupEnum.ApplicationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.ApplicationType, ApplicationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion ApplicationType

        #endregion SoftwareInformationSetup

        #region HardwareInformationSetup

        /// <summary>
        /// Both identifiers are enums, and each is mapped through its own overload below.
        /// </summary>
        public static HardwareInformationSetup Convert(OldSetup.HardwareInformationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new HardwareInformationSetup
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId),
            };
        }

        #region ModuleType and PlatformType

        /// <summary>
        /// Maps the module identifier.
        /// </summary>
        public static ModuleType Convert(OldSetupEnum.ModuleType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.ModuleType, ModuleType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps the platform identifier independently of the module.
        /// </summary>
        public static PlatformType Convert(OldSetupEnum.PlatformType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.PlatformType, PlatformType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion ModuleType and PlatformType

        #endregion

        #region GroupsSetup

        /// <summary>
        /// The group list is rebuilt element by element, while CurrentGroupID is copied as a raw
        /// identifier. Nothing here checks that it still names a group in the converted list, so an
        /// identifier with no matching group stays as it is.
        /// </summary>
        public static GroupsSetup Convert(OldSetup.GroupsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new GroupsSetup
            {
                GroupSetupList = Convert(setup.GroupSetupList),
                CurrentGroupID = setup.CurrentGroupID,
            };
        }

        #region GroupSetup

        /// <summary>
        /// Same order, count and null-entry rule as the palette list: each element goes to the
        /// single-group overload chosen by element type.
        /// </summary>
        public static List<GroupSetup> Convert(List<OldSetup.GroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Fills the new group from three kinds of fields. Correction type, unit type and data
        /// source are enums mapped by overloads. Readings, thickness, C-scan sources and positions
        /// are nested setups converted recursively. ID, the two names, the modification flag,
        /// GatesByContext, CurrentGateID and CurrentContextID are assigned directly, and the two
        /// current identifiers are not matched against the gates or contexts they refer to.
        /// </summary>
        public static GroupSetup Convert(OldSetup.GroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new GroupSetup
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
                CurrentContextID = setup.CurrentContextID,
            };
        }

        #region UltrasoundCorrectionType

        /// <summary>
        /// Maps the ultrasound correction type.
        /// </summary>
        public static UltrasoundCorrectionType Convert(OldSetupEnum.UltrasoundCorrectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.UltrasoundCorrectionType, UltrasoundCorrectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion UltrasoundCorrectionType

        #region UltrasoundUnitType

        /// <summary>
        /// Maps the ultrasound unit type.
        /// </summary>
        public static UltrasoundUnitType Convert(OldSetupEnum.UltrasoundUnitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.UltrasoundUnitType, UltrasoundUnitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion UltrasoundUnitType

        #region DataSourceType

        /// <summary>
        /// Maps the group's data source.
        /// </summary>
        public static DataSourceType Convert(OldSetupEnum.DataSourceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.DataSourceType, DataSourceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion DataSourceType

        #region ReadingSetup

        /// <summary>
        /// Readings is a list of lists of reading types, handled by the nested-list overload below.
        /// ReadingListId is copied as it is.
        /// </summary>
        public static ReadingSetup Convert(OldSetup.ReadingSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ReadingSetup
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId,
            };
        }

        /// <summary>
        /// In the outer list, Select(Convert) binds to the List&lt;ReadingType&gt; overload because
        /// each element is an old inner list, so the nesting is kept. For example, [[a, b], null,
        /// []] becomes [[a', b'], null, []].
        /// </summary>
        public static List<List<ReadingType>> Convert(List<List<OldSetupEnum.ReadingType>> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// In the inner list, Select(Convert) binds to the single-value overload, which never
        /// returns null. Every entry of a non-null inner list therefore yields a value.
        /// </summary>
        public static List<ReadingType> Convert(List<OldSetupEnum.ReadingType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Reading types use the same name-matching fallback as layout types. Any name missing from
        /// the new enum becomes default(ReadingType), so several different old readings can all
        /// become the same zero value in the new list.
        /// </summary>
        public static ReadingType Convert(OldSetupEnum.ReadingType setup)
        {
            return System.Enum.TryParse(setup.ToString(), out ReadingType value) ? value : default(ReadingType);
        }

        #endregion ReadingSetup

        #region ThicknessSettingsSetup

        /// <summary>
        /// Minimum and maximum are copied as they are. Their order is not checked, so a setup whose
        /// minimum is above its maximum converts unchanged.
        /// </summary>
        public static ThicknessSettingsSetup Convert(OldSetup.ThicknessSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ThicknessSettingsSetup
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness,
            };
        }

        #endregion ThicknessSettingsSetup

        #region CScanSourceSetup

        /// <summary>
        /// Converts C-scan sources in order, keeping null entries in place.
        /// </summary>
        public static List<CScanSourceSetup> Convert(List<OldSetup.CScanSourceSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// The three source flags are copied as they are. The gate is optional and goes through the
        /// nullable overload, so a source with no gate still has no gate after conversion.
        /// </summary>
        public static CScanSourceSetup Convert(OldSetup.CScanSourceSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new CScanSourceSetup
            {
                IsThickness = setup.IsThickness,
                IsPosition = setup.IsPosition,
                IsAmplitude = setup.IsAmplitude,
                Gate = Convert(setup.Gate),
            };
        }

        /// <summary>
        /// Comparing a nullable enum with null tests HasValue, so an absent gate returns null
        /// before any dictionary is built. Only a present value is unwrapped and mapped.
        /// </summary>
        public static GateID? Convert(OldSetupEnum.GateID? setup)
        {
            if (setup == null)
            {
                return null;
            }

            // The dictionary is typed on the non-nullable enums, which is why Value is passed. The
            // mapped GateID then converts implicitly to the GateID? return type.
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.GateID, GateID>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        #endregion CScanSourceSetup

        #region GroupPositionSetup

        /// <summary>
        /// A group's positions form a single list, converted by the position list overload.
        /// </summary>
        public static GroupPositionSetup Convert(OldSetup.GroupPositionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new GroupPositionSetup
            {
                Positions = Convert(setup.Positions),
            };
        }

        #region PositionSetup

        /// <summary>
        /// Keeps the order and count of positions, with null entries kept as null.
        /// </summary>
        public static List<PositionSetup> Convert(List<OldSetup.PositionSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Value is copied as a plain number, while Type and ReferenceAxisType are separate enums
        /// mapped by their own overloads. The number is not adjusted for either of them.
        /// </summary>
        public static PositionSetup Convert(OldSetup.PositionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PositionSetup
            {
                Value = setup.Value,
                Type = Convert(setup.Type),
                ReferenceAxisType = Convert(setup.ReferenceAxisType),
            };
        }

        #region PositionType

        /// <summary>
        /// Maps the position type.
        /// </summary>
        public static PositionType Convert(OldSetupEnum.PositionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.PositionType, PositionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion PositionType

        #region AxisType

        /// <summary>
        /// Maps the reference axis type.
        /// </summary>
        public static AxisType Convert(OldSetupEnum.AxisType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.AxisType, AxisType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion AxisType

        #endregion PositionSetup

        #endregion GroupPositionSetup

        #endregion GroupSetup

        #endregion GroupsSetup

        #region AlarmsSetup

        /// <summary>
        /// Converts the alarm list in order, keeping null entries in place.
        /// </summary>
        public static List<AlarmSetup> Convert(List<OldSetup.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Flags, SelectedGroupIDs, CountToRaise, Delay and HoldTime are assigned as they are.
        /// Conditions are converted as a list and Operator is mapped as an enum. SelectedGroupIDs
        /// are not compared with the converted groups, so a reference to a missing group survives.
        /// </summary>
        public static AlarmSetup Convert(OldSetup.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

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
                HoldTime = setup.HoldTime,
            };
        }

        #region AlarmConditionSetup

        /// <summary>
        /// Converts each alarm condition with the single-condition overload, keeping order and null
        /// entries.
        /// </summary>
        public static List<AlarmConditionSetup> Convert(List<OldSetup.AlarmConditionSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// GateID is assigned directly here, whereas the gate of a C-scan source is routed through
        /// the nullable enum overload. ThicknessLimitType is optional and goes through its own
        /// nullable overload.
        /// </summary>
        public static AlarmConditionSetup Convert(OldSetup.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new AlarmConditionSetup
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType),
            };
        }

        #region ThicknessLimitType

        /// <summary>
        /// Same null-passing pattern as the gate overload: an absent thickness limit returns null
        /// without building a dictionary, and a present one is unwrapped and mapped.
        /// </summary>
        public static ThicknessLimitType? Convert(OldSetupEnum.ThicknessLimitType? setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.ThicknessLimitType, ThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        #endregion ThicknessLimitType

        #region BooleanOperator

        /// <summary>
        /// Maps the alarm's Operator with the dictionary chain.
        /// </summary>
        public static BooleanOperator Convert(OldSetupEnum.BooleanOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.BooleanOperator, BooleanOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion BooleanOperator

        #endregion AlarmConditionSetup

        #endregion AlarmsSetup

        #region DigitalInputsSetup

        /// <summary>
        /// Converts digital inputs in order, keeping null entries in place.
        /// </summary>
        public static List<DigitalInputSetup> Convert(List<OldSetup.DigitalInputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// ID and IsEnabled are copied, and InputCommand is mapped as an enum.
        /// </summary>
        public static DigitalInputSetup Convert(OldSetup.DigitalInputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new DigitalInputSetup
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled,
            };
        }

        #region DigitalInputCommand

        /// <summary>
        /// Maps the digital input command with the dictionary chain.
        /// </summary>
        public static DigitalInputCommand Convert(OldSetupEnum.DigitalInputCommand setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetupEnum.DigitalInputCommand, DigitalInputCommand>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion DigitalInputCommand

        #endregion DigitalInputsSetup

        #region SpecimenSetup

        /// <summary>
        /// The specimen holds Plate and Pipe, and each is passed to the overload that matches its
        /// old type.
        /// </summary>
        public static SpecimenSetup Convert(OldSetup.SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SpecimenSetup
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
            };
        }

        #region WeldedPartSetup

        /// <summary>
        /// A welded part carries only its weld, converted below.
        /// </summary>
        public static WeldedPartSetup Convert(OldSetup.WeldedPartSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new WeldedPartSetup
            {
                Weld = Convert(setup.Weld),
            };
        }

        #region WeldSetup

        /// <summary>
        /// Copies the two weld shape flags unchanged.
        /// </summary>
        public static WeldSetup Convert(OldSetup.WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new WeldSetup
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset,
            };
        }

        #endregion WeldSetup

        #endregion WeldedPartSetup

        #endregion SpecimenSetup

        #region ConventionalTechnologySetup

        /// <summary>
        /// The conventional technology setup holds only its single-element connector.
        /// </summary>
        public static ConventionalTechnologySetup Convert(OldSetup.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
            };
        }

        #region SingleElementConnectorSetup

        /// <summary>
        /// The connector holds a probe assembly list, converted by the list overload.
        /// </summary>
        public static SingleElementConnectorSetup Convert(OldSetup.SingleElementConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup),
            };
        }

        #region ProbeAssemblySetup

        /// <summary>
        /// Converts probe assemblies in order, keeping null entries in place.
        /// </summary>
        public static List<ProbeAssemblySetup> Convert(List<OldSetup.ProbeAssemblySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// The connector identifier, the receiver and centering flags, and LegCount are copied as
        /// they are. LegCount is not range-checked here.
        /// </summary>
        public static ProbeAssemblySetup Convert(OldSetup.ProbeAssemblySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount,
            };
        }

        #endregion ProbeAssemblySetup

        #endregion SingleElementConnectorSetup

        #endregion ConventionalTechnologySetup

        #region PhasedArrayTechnologySetup

        /// <summary>
        /// The phased-array setup holds both connector kinds, and each goes through the overload
        /// that matches its old type.
        /// </summary>
        public static PhasedArrayTechnologySetup Convert(OldSetup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup),
            };
        }

        #region MultiElementConnectorSetup

        /// <summary>
        /// The multi-element connector holds only its probe assembly list.
        /// </summary>
        public static MultiElementConnectorSetup Convert(OldSetup.MultiElementConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup),
            };
        }

        #endregion MultiElementConnectorSetup

        #endregion PhasedArrayTechnologySetup

        #region CreationVersion

        /// <summary>
        /// Rebuilds CreationVersion from Major, Minor, Build and the nested build-type enum. The
        /// numbers are copied, so the converted setup still reports the version that created the
        /// old setup.
        /// </summary>
        public static Version Convert(OldSetup.Version setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build,
            };
        }

        #region BuildType

        /// <summary>
        /// The build type is an enum nested inside Version in both models, and it is mapped with
        /// the same dictionary chain.
        /// </summary>
        public static Version.BuildType Convert(OldSetup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<OldSetup.Version.BuildType, Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        #endregion BuildType

        #endregion CreationVersion
    }
}
