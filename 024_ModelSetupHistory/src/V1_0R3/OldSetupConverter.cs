/*
 * Turns a V1_0R2 model setup tree into the V1_0R3 shape one field at a time, building new objects
 * instead of changing the input. Convert(ModelSetup) is the entry point. It calls one Convert
 * overload per child, and each of those recurses the same way, so control walks the whole tree
 * top-down once. Reference-typed nodes and lists map null to null, lists keep their order and
 * count, and enum values go through a mapping built by BidirectionalEnumDictionaryBuilder from the
 * old enum type to the new one. No state is shared between calls, so any overload can be called on
 * its own and in any order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;

namespace ModelSetupHistory.V1_0R3
{
    /// <summary>
    /// Every method is named Convert and differs only in parameter type, so the compiler picks the
    /// overload from the static type of each argument. If a new V1_0R3 member's type differs from
    /// its V1_0R2 counterpart, it needs a matching overload here; otherwise the direct assignment
    /// in the initializer will not compile unless an implicit conversion exists.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Converts a whole setup. Each child section goes through its own overload, and a null
        /// child becomes a null child in the result instead of causing an exception.
        /// </summary>
        public static Setup.ModelSetup Convert(V1_0R2.Setup.ModelSetup setup)
        {
            // A null root returns null instead of throwing, so callers get null back for a missing
            // setup and must check for it.
            if (setup == null) 
            {
                return null;
            }
            // SaveFileName is not read from the old setup: every converted setup gets the same
            // fixed literal "File####". CreationVersion goes through the Version overload, which
            // in turn maps its nested BuildType enum.
            return new Setup.ModelSetup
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
                SaveFileName = "File####",
                CreationVersion =Convert(setup.CreationVersion),
            };
        }

        /// <summary>
        /// Cursor positions and the two visibility flags are assigned unchanged. Only MovingMode
        /// needs converting, because its enum type belongs to the other version's namespace.
        /// </summary>
        public static Setup.CursorsSetup Convert(V1_0R2.Setup.CursorsSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.CursorsSetup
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
        /// Enum converters take value types, so they need no null guard. The one nullable case is
        /// handled separately by the ThicknessLimitType overload.
        /// </summary>
        public static Setup.Enums.CursorMovingMode Convert(V1_0R2.Setup.Enums.CursorMovingMode setup)
        {   
            // A new builder and dictionary are created on every call, so converting N values
            // builds N mappings. The result is what the built dictionary's Convert returns for the
            // old value.
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.CursorMovingMode, Setup.Enums.CursorMovingMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// The palettes and the three layout and theme enums go through their own overloads. Ids,
        /// flags, SaveDateTime, Notes and Header are assigned directly without conversion.
        /// </summary>
        public static Setup.GeneralDisplaySetup Convert(V1_0R2.Setup.GeneralDisplaySetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.GeneralDisplaySetup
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
                Header = setup.Header,
            };
        }

        /// <summary>
        /// Each of the four palette lists is converted independently, so a null list leaves only
        /// its own property null and the other three are still converted.
        /// </summary>
        public static Setup.PalettesSetup Convert(V1_0R2.Setup.PalettesSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.PalettesSetup
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes),
            };
        }

        /// <summary>
        /// Select(Convert) resolves to the single-palette overload by element type. The output
        /// keeps the input's length and order, an empty input gives a new empty list, and a null
        /// element stays null at its index. Example: [p0, null, p2] becomes [p0', null, p2'].
        /// </summary>
        public static List<Setup.PaletteSetup> Convert(List<V1_0R2.Setup.PaletteSetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are carried over by plain assignment and do not pass
        /// through any Convert overload.
        /// </summary>
        public static Setup.PaletteSetup Convert(V1_0R2.Setup.PaletteSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.PaletteSetup
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors,
            };
        }

        /// <summary>
        /// Same pattern as the cursor moving mode: a fresh mapping between the two LayoutType enums
        /// is built per call.
        /// </summary>
        public static Setup.Enums.LayoutType Convert(V1_0R2.Setup.Enums.LayoutType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.LayoutType, Setup.Enums.LayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.LayoutGroupMode Convert(V1_0R2.Setup.Enums.LayoutGroupMode setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.LayoutGroupMode, Setup.Enums.LayoutGroupMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.LayoutScreenMode Convert(V1_0R2.Setup.Enums.LayoutScreenMode setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.LayoutScreenMode, Setup.Enums.LayoutScreenMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.ThemeType Convert(V1_0R2.Setup.Enums.ThemeType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.ThemeType, Setup.Enums.ThemeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Appearance and GridColor are the only members that need mapping. The display flags and
        /// the two cell quantities are assigned directly.
        /// </summary>
        public static Setup.AscanSetup Convert(V1_0R2.Setup.AscanSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.AscanSetup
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

        public static Setup.Enums.AscanAppearanceType Convert(V1_0R2.Setup.Enums.AscanAppearanceType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.AscanAppearanceType, Setup.Enums.AscanAppearanceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.AscanGridColorType Convert(V1_0R2.Setup.Enums.AscanGridColorType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.AscanGridColorType, Setup.Enums.AscanGridColorType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ApplicationId is mapped between enum versions. The name and the four version numbers are
        /// assigned directly.
        /// </summary>
        public static Setup.SoftwareInformationSetup Convert(V1_0R2.Setup.SoftwareInformationSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.SoftwareInformationSetup
            {
                ApplicationId = Convert(setup.ApplicationId),
                ApplicationName = setup.ApplicationName,
                MajorVersion = setup.MajorVersion,
                MinorVersion = setup.MinorVersion,
                RevisionVersion = setup.RevisionVersion,
                BuildVersion = setup.BuildVersion,
            };
        }

        public static Setup.Enums.ApplicationType Convert(V1_0R2.Setup.Enums.ApplicationType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.ApplicationType, Setup.Enums.ApplicationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Both hardware identifiers are enums, and each is mapped through its own overload.
        /// </summary>
        public static Setup.HardwareInformationSetup Convert(V1_0R2.Setup.HardwareInformationSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.HardwareInformationSetup
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId),
            };
        }

        public static Setup.Enums.ModuleType Convert(V1_0R2.Setup.Enums.ModuleType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.ModuleType, Setup.Enums.ModuleType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.PlatformType Convert(V1_0R2.Setup.Enums.PlatformType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.PlatformType, Setup.Enums.PlatformType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Groups keep their list positions, so an index into the old group list names the same
        /// group in the converted list. Null entries remain null.
        /// </summary>
        public static List<Setup.GroupSetup> Convert(List<V1_0R2.Setup.GroupSetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID, UserName, AutoName and CurrentGateID are assigned unchanged, so anything that refers
        /// to groups or gates by id still matches after conversion. GatesByContext is assigned as
        /// is. The three enum fields and the two nested setups go through their own overloads.
        /// </summary>
        public static Setup.GroupSetup Convert(V1_0R2.Setup.GroupSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.GroupSetup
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
                ThicknessSettings = Convert(setup.ThicknessSettings),
            };
        }

        public static Setup.Enums.UltrasoundCorrectionType Convert(V1_0R2.Setup.Enums.UltrasoundCorrectionType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.UltrasoundCorrectionType, Setup.Enums.UltrasoundCorrectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.UltrasoundUnitType Convert(V1_0R2.Setup.Enums.UltrasoundUnitType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.UltrasoundUnitType, Setup.Enums.UltrasoundUnitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static Setup.Enums.DataSourceType Convert(V1_0R2.Setup.Enums.DataSourceType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.DataSourceType, Setup.Enums.DataSourceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Readings is a list of lists and is handled by the nested overload below. ReadingListId
        /// is assigned unchanged.
        /// </summary>
        public static Setup.ReadingSetup Convert(V1_0R2.Setup.ReadingSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.ReadingSetup
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId,
            };
        }

        /// <summary>
        /// The outer list is mapped row by row through the inner-list overload, so its shape is
        /// kept: a null row stays null and each row keeps its length. Example: [[a, b], null, []]
        /// becomes [[a', b'], null, []].
        /// </summary>
        public static List<List<Setup.Enums.ReadingType>> Convert(List<List<V1_0R2.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Here Select(Convert) resolves to the single ReadingType overload, so each element builds
        /// its own enum mapping. A row of three readings builds three.
        /// </summary>
        public static List<Setup.Enums.ReadingType> Convert(List<V1_0R2.Setup.Enums.ReadingType> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        public static Setup.Enums.ReadingType Convert(V1_0R2.Setup.Enums.ReadingType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.ReadingType, Setup.Enums.ReadingType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Minimum and maximum thickness are assigned exactly as they are, with no conversion.
        /// </summary>
        public static Setup.ThicknessSettingsSetup Convert(V1_0R2.Setup.ThicknessSettingsSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.ThicknessSettingsSetup
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness,
            };
        }

        /// <summary>
        /// Alarms keep their order and count, and a null alarm entry stays null.
        /// </summary>
        public static List<Setup.AlarmSetup> Convert(List<V1_0R2.Setup.AlarmSetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SelectedGroupIDs is assigned directly, so it still names the same groups, whose IDs the
        /// group conversion leaves unchanged. The conditions and the operator are converted.
        /// CountToRaise, Delay and HoldTime are assigned directly.
        /// </summary>
        public static Setup.AlarmSetup Convert(V1_0R2.Setup.AlarmSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.AlarmSetup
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

        public static List<Setup.AlarmConditionSetup> Convert(List<V1_0R2.Setup.AlarmConditionSetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateID is kept unchanged, matching the unchanged gate ids on groups. The limit type is
        /// nullable, so it uses the nullable overload.
        /// </summary>
        public static Setup.AlarmConditionSetup Convert(V1_0R2.Setup.AlarmConditionSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.AlarmConditionSetup
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType),
            };
        }

        /// <summary>
        /// Nullable counterpart of the enum converters: an absent limit type stays absent, and only
        /// a present value is looked up in the mapping. Example: null gives null, and a value v
        /// gives the new value mapped from v.
        /// </summary>
        public static Setup.Enums.ThicknessLimitType? Convert(V1_0R2.Setup.Enums.ThicknessLimitType? setup)
        {   
            // HasValue must be checked before Value is read, because reading Value on an empty
            // nullable throws InvalidOperationException.
            if (!setup.HasValue)
            {
                return null;
            }
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.ThicknessLimitType, Setup.Enums.ThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        /// <summary>
        /// Maps the alarm's Operator between the two enum versions, building a new mapping on each
        /// call.
        /// </summary>
        public static Setup.Enums.BooleanOperator Convert(V1_0R2.Setup.Enums.BooleanOperator setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.BooleanOperator, Setup.Enums.BooleanOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        public static List<Setup.DigitalInputSetup> Convert(List<V1_0R2.Setup.DigitalInputSetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Only InputCommand needs mapping. ID and IsEnabled are assigned directly.
        /// </summary>
        public static Setup.DigitalInputSetup Convert(V1_0R2.Setup.DigitalInputSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.DigitalInputSetup
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled,
            };
        }

        public static Setup.Enums.DigitalInputCommand Convert(V1_0R2.Setup.Enums.DigitalInputCommand setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Enums.DigitalInputCommand, Setup.Enums.DigitalInputCommand>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Plate and Pipe are converted independently, so a converted specimen can hold one and
        /// have the other null.
        /// </summary>
        public static Setup.SpecimenSetup Convert(V1_0R2.Setup.SpecimenSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.SpecimenSetup
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
            };
        }

        /// <summary>
        /// Only Weld is carried over. A null weld gives a welded part whose Weld is null, not a
        /// null part.
        /// </summary>
        public static Setup.WeldedPartSetup Convert(V1_0R2.Setup.WeldedPartSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.WeldedPartSetup
            {
                Weld = Convert(setup.Weld),
            };
        }

        /// <summary>
        /// HasRoot and HasOffset are the only weld members transferred.
        /// </summary>
        public static Setup.WeldSetup Convert(V1_0R2.Setup.WeldSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.WeldSetup
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset,
            };
        }

        /// <summary>
        /// A conventional setup carries only the single-element connector, whose probe assemblies
        /// go through the shared list overload.
        /// </summary>
        public static Setup.ConventionalTechnologySetup Convert(V1_0R2.Setup.ConventionalTechnologySetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
            };
        }

        /// <summary>
        /// The same ProbeAssemblySetup list overload serves both single-element and multi-element
        /// connectors, so any change to probe assembly conversion affects both.
        /// </summary>
        public static Setup.SingleElementConnectorSetup Convert(V1_0R2.Setup.SingleElementConnectorSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup),
            };
        }

        public static List<Setup.ProbeAssemblySetup> Convert(List<V1_0R2.Setup.ProbeAssemblySetup> setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// All four probe assembly members, including LegCount, are assigned unchanged.
        /// </summary>
        public static Setup.ProbeAssemblySetup Convert(V1_0R2.Setup.ProbeAssemblySetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.ProbeAssemblySetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount,
            };
        }

        /// <summary>
        /// Unlike the conventional setup, a phased-array setup carries both a single-element and a
        /// multi-element connector. Each is converted separately, and either may be null.
        /// </summary>
        public static Setup.PhasedArrayTechnologySetup Convert(V1_0R2.Setup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup),
            };
        }

        /// <summary>
        /// Mirrors the single-element connector conversion and differs only in the source and
        /// target connector types.
        /// </summary>
        public static Setup.MultiElementConnectorSetup Convert(V1_0R2.Setup.MultiElementConnectorSetup setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup),
            };
        }

        /// <summary>
        /// Major, Minor and Build are kept, and Type goes through the BuildType overload. Example:
        /// an old version with Major 1 and Minor 0 gives a new Version with Major 1, Minor 0, the
        /// same Build and the mapped Type.
        /// </summary>
        public static Setup.Version Convert(V1_0R2.Setup.Version setup)
        {
            if (setup == null) 
            {
                return null;
            }
            return new Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build,
            };
        }

        /// <summary>
        /// BuildType is nested inside Version in both namespaces, so both generic arguments name
        /// the nested type and not a namespace-level enum.
        /// </summary>
        public static Setup.Version.BuildType Convert(V1_0R2.Setup.Version.BuildType setup)
        {   
            return new BidirectionalEnumDictionaryBuilder<V1_0R2.Setup.Version.BuildType, Setup.Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }
    }
}
