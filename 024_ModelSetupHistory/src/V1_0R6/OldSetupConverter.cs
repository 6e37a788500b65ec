/*
 * Rebuilds a whole model setup from the V1_0R5 object model as a new V1_0R6 object graph, one
 * section at a time. The top-level Convert walks every section of the old setup and hands each one
 * to the overload that matches its type, and those overloads go down through nested sections,
 * lists and enums the same way. Plain values are assigned as they are, and enum values are mapped
 * through a bidirectional enum dictionary built on each call. Null references and empty nullable
 * enums come out as null, so sections missing in the old setup stay missing in the new one. No
 * state is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using BaseUtil.Net;
using ModelSetupHistory.V1_0R6.Setup;
using ModelSetupHistory.V1_0R6.Setup.Enums;
using ModelSetupHistory.V1_0R5.Setup;
using ModelSetupHistory.V1_0R5.Setup.Enums;

namespace ModelSetupHistory.V1_0R6 {
    /// <summary>
    /// Static and without fields, so every call depends only on its argument. Every method is named
    /// Convert, and the compiler picks the overload from the static type of the argument, so adding
    /// a section means adding an overload with the matching V1_0R5 parameter type.
    /// </summary>
    internal static class OldSetupConverter{
        /// <summary>
        /// Entry point for a full setup: each property initializer dispatches to the overload for
        /// that section's type, and SaveFileName is the only value copied straight across at this
        /// level.
        /// </summary>
        public static Setup.ModelSetup Convert(V1_0R5.Setup.ModelSetup setup) {
            // A null old setup gives null rather than an empty new one, so callers must handle a
            // null result.
            if (setup == null) return null;
            return new Setup.ModelSetup {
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

#region CursorsSetup
        /// <summary>
        /// Only MovingMode goes through an enum mapping; all the cursor positions and the two
        /// visibility flags are assigned as they are.
        /// </summary>
        public static Setup.CursorsSetup Convert(V1_0R5.Setup.CursorsSetup setup) {
            if (setup == null) return null;
            return new Setup.CursorsSetup {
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
        /// Each call creates a fresh builder, runs AutomaticFill, builds the dictionary and
        /// converts this one value. Nothing is cached, so the whole mapping is rebuilt on every
        /// call. How a value with no counterpart in the new enum is handled is decided by that
        /// dictionary's Convert.
        /// </summary>
        public static V1_0R6.Setup.Enums.CursorMovingMode Convert(V1_0R5.Setup.Enums.CursorMovingMode setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.CursorMovingMode, V1_0R6.Setup.Enums.CursorMovingMode>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion

#region GeneralDisplaySetup
        /// <summary>
        /// Layout, group mode, screen mode and theme are mapped through their enum overloads, and
        /// palettes go through the palettes converter. The display flags, PercentageMode,
        /// SaveDateTime, Notes and Header are assigned as they are.
        /// </summary>
        public static V1_0R6.Setup.GeneralDisplaySetup Convert(V1_0R5.Setup.GeneralDisplaySetup setup) {
            if (setup == null) return null;
            // Building into a local and then returning it gives the same result as returning the
            // initializer directly.
            V1_0R6.Setup.GeneralDisplaySetup newSetup= new Setup.GeneralDisplaySetup {
                PalettesSetup = Convert(setup.PalettesSetup),
                CurrentLayout=Convert(setup.CurrentLayout),
                LayoutGroupMode =Convert(setup.LayoutGroupMode),
                LayoutScreenMode=Convert(setup.LayoutScreenMode),
                ShowIndicationTable=setup.ShowIndicationTable,
                Theme=Convert(setup.Theme),
                ShowHelpInWizard = setup.ShowHelpInWizard,
                PercentageMode = setup.PercentageMode, 
                ShowWeld=setup.ShowWeld,
                ShowLegs=setup.ShowLegs,
                SaveDateTime = setup.SaveDateTime ,
                Notes = setup.Notes ,
                Header = setup.Header
            };
            return newSetup;
        }

#region PalettesSetup
        /// <summary>
        /// Each of the four palette collections goes through the palette list overload, so a null
        /// collection stays null and the others keep their length.
        /// </summary>
        public static V1_0R6.Setup.PalettesSetup Convert(V1_0R5.Setup.PalettesSetup setup) {
            if (setup == null) return null;
            return new Setup.PalettesSetup {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes),
            };
        }

        /// <summary>
        /// Select with the Convert method group resolves to the single palette overload, which
        /// keeps order and count. A null entry maps to null, so a list of three with a null in the
        /// middle comes back as three entries with a null in the middle, and an empty list comes
        /// back as a new empty list.
        /// </summary>
        public static List<Setup.PaletteSetup> Convert(List<V1_0R5.Setup.PaletteSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are assigned directly, with no conversion applied to their
        /// contents.
        /// </summary>
        public static Setup.PaletteSetup Convert(V1_0R5.Setup.PaletteSetup setup) {
            if (setup == null) return null;
            return new Setup.PaletteSetup {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }
#endregion

#region Enums
        /// <summary>
        /// This enum overload and the three after it follow the same rebuild-and-convert pattern as
        /// the cursor moving mode mapping, one per layout and theme setting of the display setup.
        /// </summary>
        public static V1_0R6.Setup.Enums.LayoutType Convert(V1_0R5.Setup.Enums.LayoutType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.LayoutType, V1_0R6.Setup.Enums.LayoutType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static V1_0R6.Setup.Enums.LayoutGroupMode Convert(V1_0R5.Setup.Enums.LayoutGroupMode setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.LayoutGroupMode, V1_0R6.Setup.Enums.LayoutGroupMode>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static V1_0R6.Setup.Enums.LayoutScreenMode Convert(V1_0R5.Setup.Enums.LayoutScreenMode setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.LayoutScreenMode, V1_0R6.Setup.Enums.LayoutScreenMode>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static V1_0R6.Setup.Enums.ThemeType Convert(V1_0R5.Setup.Enums.ThemeType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.ThemeType, V1_0R6.Setup.Enums.ThemeType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion
#endregion

#region AscanSetup
        /// <summary>
        /// Appearance and GridColor are mapped to the new enums. The show flags and both cell
        /// quantities are assigned as they are, with no check on their ranges.
        /// </summary>
        public static V1_0R6.Setup.AscanSetup Convert(V1_0R5.Setup.AscanSetup setup) {
            if (setup == null) return null;
            return new Setup.AscanSetup {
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

#region Enums
        /// <summary>
        /// Both A-scan enum overloads rebuild their mapping on every call, like the other enum
        /// converters.
        /// </summary>
        public static V1_0R6.Setup.Enums.AscanAppearanceType Convert(V1_0R5.Setup.Enums.AscanAppearanceType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.AscanAppearanceType, V1_0R6.Setup.Enums.AscanAppearanceType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static V1_0R6.Setup.Enums.AscanGridColorType Convert(V1_0R5.Setup.Enums.AscanGridColorType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.AscanGridColorType, V1_0R6.Setup.Enums.AscanGridColorType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion
#endregion

#region SoftwareInformationSetup
        /// <summary>
        /// Only ApplicationId is mapped through an enum. The application name and the four version
        /// numbers are assigned without change.
        /// </summary>
        public static Setup.SoftwareInformationSetup Convert(V1_0R5.Setup.SoftwareInformationSetup setup) {
            if (setup == null) return null;
            return new Setup.SoftwareInformationSetup {
                ApplicationId = Convert(setup.ApplicationId),
                ApplicationName = setup.ApplicationName, 
                MajorVersion = setup.MajorVersion, 
                MinorVersion = setup.MinorVersion,
                RevisionVersion = setup.RevisionVersion, 
                BuildVersion = setup.BuildVersion
            };
        }

        /// <summary>
        /// Maps the application identifier with the same per-call bidirectional dictionary.
        /// </summary>
        public static Setup.Enums.ApplicationType Convert(V1_0R5.Setup.Enums.ApplicationType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.ApplicationType, V1_0R6.Setup.Enums.ApplicationType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion

#region HardwareInformationSetup
        /// <summary>
        /// Module and platform identifiers are the only content here, and both go through enum
        /// mappings.
        /// </summary>
        public static Setup.HardwareInformationSetup Convert(V1_0R5.Setup.HardwareInformationSetup setup) {
            if (setup == null) return null;
            return new Setup.HardwareInformationSetup {
                ModuleId=Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId),
            };
        }

#region Enums
        /// <summary>
        /// Module and platform mappings each build their own dictionary on every call.
        /// </summary>
        public static Setup.Enums.ModuleType Convert(V1_0R5.Setup.Enums.ModuleType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.ModuleType, V1_0R6.Setup.Enums.ModuleType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static Setup.Enums.PlatformType Convert(V1_0R5.Setup.Enums.PlatformType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.PlatformType, V1_0R6.Setup.Enums.PlatformType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion
#endregion

#region GroupSetup
        /// <summary>
        /// CurrentGroupID is assigned as is and is not checked against the IDs in the converted
        /// group list.
        /// </summary>
        public static Setup.GroupsSetup Convert(V1_0R5.Setup.GroupsSetup setup) {
            if (setup == null) return null;
            return new Setup.GroupsSetup {
                GroupSetupList = Convert(setup.GroupSetupList),
                CurrentGroupID = setup.CurrentGroupID,
            };
        }


        /// <summary>
        /// Converts the groups one by one in order through the single group overload; a null entry
        /// stays null.
        /// </summary>
        public static List<Setup.GroupSetup> Convert(List<V1_0R5.Setup.GroupSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Mixes direct copies with nested conversions. ID, the two names, the time corrected gain
        /// flag, GatesByContext, CurrentGateID and CurrentContextID are assigned unchanged. The
        /// correction, unit and data source types, readings, thickness settings, C-scan sources and
        /// positions go through their own overloads.
        /// </summary>
        public static Setup.GroupSetup Convert(V1_0R5.Setup.GroupSetup setup) {
            if (setup == null) return null;
            return new Setup.GroupSetup {
                ID = setup.ID,
                UltrasoundCorrectionType=Convert(setup.UltrasoundCorrectionType),
                UltrasoundUnitType=Convert(setup.UltrasoundUnitType),
                UserName=setup.UserName,
                AutoName=setup.AutoName,
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext, 
                DataSource=Convert(setup.DataSource),
                GatesByContext=setup.GatesByContext,
                CurrentGateID=setup.CurrentGateID,     
                ReadingSetup=Convert(setup.ReadingSetup),
                ThicknessSettings=Convert(setup.ThicknessSettings),
                CScanSources=Convert(setup.CScanSources),
                GroupPositions=Convert(setup.GroupPositions),
                CurrentContextID=setup.CurrentContextID

            };
        }

#region Enums
        /// <summary>
        /// Correction type, unit type and data source type each map one value and rebuild their
        /// dictionary on every call.
        /// </summary>
        public static V1_0R6.Setup.Enums.UltrasoundCorrectionType Convert(V1_0R5.Setup.Enums.UltrasoundCorrectionType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.UltrasoundCorrectionType, V1_0R6.Setup.Enums.UltrasoundCorrectionType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        public static V1_0R6.Setup.Enums.UltrasoundUnitType Convert(V1_0R5.Setup.Enums.UltrasoundUnitType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.UltrasoundUnitType, V1_0R6.Setup.Enums.UltrasoundUnitType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        public static V1_0R6.Setup.Enums.DataSourceType Convert(V1_0R5.Setup.Enums.DataSourceType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.DataSourceType, V1_0R6.Setup.Enums.DataSourceType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        /// <summary>
        /// Readings goes through the nested list overload, and ReadingListId is assigned unchanged.
        /// </summary>
        public static V1_0R6.Setup.ReadingSetup Convert(V1_0R5.Setup.ReadingSetup setup) {
            if (setup == null) return null;
            return new Setup.ReadingSetup {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }

        /// <summary>
        /// The outer Select resolves to the list overload below, and that one resolves to the
        /// single reading overload. So [[A, B], [C]] becomes two new lists of two and one mapped
        /// values, and three dictionaries are built in the process. A null inner list stays null.
        /// </summary>
        public static List<List<V1_0R6.Setup.Enums.ReadingType>> Convert(List<List<V1_0R5.Setup.Enums.ReadingType>> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Maps each reading value in order and keeps the count, with one dictionary build for each
        /// element.
        /// </summary>
        public static List<V1_0R6.Setup.Enums.ReadingType> Convert(List<V1_0R5.Setup.Enums.ReadingType> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Single reading value mapping, called once per element by the list overload above.
        /// </summary>
        public static V1_0R6.Setup.Enums.ReadingType Convert(V1_0R5.Setup.Enums.ReadingType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.ReadingType, V1_0R6.Setup.Enums.ReadingType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        /// <summary>
        /// Both thickness bounds are assigned as they are, with no check that the minimum is below
        /// the maximum.
        /// </summary>
        public static Setup.ThicknessSettingsSetup Convert(V1_0R5.Setup.ThicknessSettingsSetup setup) {
            if (setup == null) return null;
            return new Setup.ThicknessSettingsSetup {
                MinimumThickness = setup.MinimumThickness, 
                MaximumThickness = setup.MaximumThickness
            };
        }

        /// <summary>
        /// Converts C-scan sources in order through the single source overload, keeping null
        /// entries as null.
        /// </summary>
        public static List<Setup.CScanSourceSetup> Convert(List<V1_0R5.Setup.CScanSourceSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The three source kind flags are assigned unchanged. Gate goes through the nullable gate
        /// overload, so a source without a gate keeps a null gate.
        /// </summary>
        public static Setup.CScanSourceSetup Convert(V1_0R5.Setup.CScanSourceSetup setup) {
            if (setup == null) return null;
            return new Setup.CScanSourceSetup {
                IsThickness = setup.IsThickness,
                IsPosition = setup.IsPosition,
                IsAmplitude = setup.IsAmplitude,
                Gate = Convert(setup.Gate)
            };
        }

        /// <summary>
        /// A null gate returns null before any dictionary is built. Otherwise the underlying value
        /// is mapped, and the result converts implicitly to the nullable return type.
        /// </summary>
        public static V1_0R6.Setup.Enums.GateID? Convert(V1_0R5.Setup.Enums.GateID? setup) {
            if (!setup.HasValue) return null;
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.GateID, V1_0R6.Setup.Enums.GateID>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup.Value);
        }

        /// <summary>
        /// Holds only the position list, which is converted through the position list overload.
        /// </summary>
        public static Setup.GroupPositionSetup Convert(V1_0R5.Setup.GroupPositionSetup setup) {
            if (setup == null) return null;
            return new Setup.GroupPositionSetup {
                Positions = Convert(setup.Positions)
            };
        }

        /// <summary>
        /// Keeps order and count of positions; a null entry becomes a null entry.
        /// </summary>
        public static List<Setup.PositionSetup> Convert(List<V1_0R5.Setup.PositionSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Value is assigned unchanged, while the position type and the reference axis type are
        /// each mapped through their own enum overloads.
        /// </summary>
        public static Setup.PositionSetup Convert(V1_0R5.Setup.PositionSetup setup) {
            if (setup == null) return null;
            return new Setup.PositionSetup {
                Value = setup.Value,
                Type = Convert(setup.Type),
                ReferenceAxisType = Convert(setup.ReferenceAxisType)
            };
        }

        /// <summary>
        /// Position type and axis type use the same per-call dictionary pattern as every other enum
        /// converter here.
        /// </summary>
        public static V1_0R6.Setup.Enums.PositionType Convert(V1_0R5.Setup.Enums.PositionType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.PositionType, V1_0R6.Setup.Enums.PositionType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
        public static V1_0R6.Setup.Enums.AxisType Convert(V1_0R5.Setup.Enums.AxisType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.AxisType, V1_0R6.Setup.Enums.AxisType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion
#endregion

#region AlarmsSetup
        /// <summary>
        /// Converts each alarm in order through the single alarm overload; a null list gives null.
        /// </summary>
        public static List<Setup.AlarmSetup> Convert(List<V1_0R5.Setup.AlarmSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Operator and the condition list are converted. The ID, the enable flags,
        /// SelectedGroupIDs, CountToRaise, Delay and HoldTime are assigned unchanged.
        /// </summary>
        public static Setup.AlarmSetup Convert(V1_0R5.Setup.AlarmSetup setup) {
            if (setup == null) return null;
            return new Setup.AlarmSetup {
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
        /// Converts each condition in order, keeping the count and any null entries.
        /// </summary>
        public static List<Setup.AlarmConditionSetup> Convert(List<V1_0R5.Setup.AlarmConditionSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateID and IsSignaled are assigned as they are. Only ThicknessLimitType is mapped, and a
        /// condition without a limit type keeps null.
        /// </summary>
        public static Setup.AlarmConditionSetup Convert(V1_0R5.Setup.AlarmConditionSetup setup) {
            if (setup == null) return null;
            return new Setup.AlarmConditionSetup {
                GateID = setup.GateID, 
                IsSignaled = setup.IsSignaled, 
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }

        /// <summary>
        /// An empty nullable returns null without building a dictionary. A present value is mapped
        /// and then lifted back to nullable.
        /// </summary>
        public static V1_0R6.Setup.Enums.ThicknessLimitType? Convert(V1_0R5.Setup.Enums.ThicknessLimitType? setup) {
            if (!setup.HasValue) return null;
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.ThicknessLimitType, V1_0R6.Setup.Enums.ThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup.Value);
        }


        /// <summary>
        /// Maps the operator that combines an alarm's conditions, rebuilding the dictionary on
        /// every call.
        /// </summary>
        public static V1_0R6.Setup.Enums.BooleanOperator Convert(V1_0R5.Setup.Enums.BooleanOperator setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.BooleanOperator, V1_0R6.Setup.Enums.BooleanOperator>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion

#region DigitalInputsSetup
        /// <summary>
        /// Converts digital inputs in order through the single input overload; null list and null
        /// entries pass through as null.
        /// </summary>
        public static List<Setup.DigitalInputSetup> Convert(List<V1_0R5.Setup.DigitalInputSetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and IsEnabled are assigned unchanged, and InputCommand is mapped through the command
        /// enum overload.
        /// </summary>
        public static Setup.DigitalInputSetup Convert(V1_0R5.Setup.DigitalInputSetup setup) {
            if (setup == null) return null;
            return new Setup.DigitalInputSetup {
                ID = setup.ID,
                InputCommand=Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }

        public static V1_0R6.Setup.Enums.DigitalInputCommand Convert(V1_0R5.Setup.Enums.DigitalInputCommand setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Enums.DigitalInputCommand, V1_0R6.Setup.Enums.DigitalInputCommand>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion

#region SpecimenSetup
        /// <summary>
        /// Plate and Pipe are both passed to Convert, and each resolves to the overload for its own
        /// declared type.
        /// </summary>
        public static Setup.SpecimenSetup Convert(V1_0R5.Setup.SpecimenSetup setup) {
            if (setup == null) return null;
            return new Setup.SpecimenSetup {
                Plate=Convert(setup.Plate),
                Pipe=Convert(setup.Pipe)
            };
        }

        /// <summary>
        /// Carries only the weld, which is converted on its own, so a part without a weld keeps
        /// null.
        /// </summary>
        public static Setup.WeldedPartSetup Convert(V1_0R5.Setup.WeldedPartSetup setup) {
            if (setup == null) return null;
            return new Setup.WeldedPartSetup {
                Weld=Convert(setup.Weld)
            };
        }

        /// <summary>
        /// The two weld flags are assigned unchanged.
        /// </summary>
        public static Setup.WeldSetup Convert(V1_0R5.Setup.WeldSetup setup) {
            if (setup == null) return null;
            return new Setup.WeldSetup {
                HasRoot=setup.HasRoot,
                HasOffset=setup.HasOffset
            };
        }
#endregion

#region ConventionalTechnologySetup
        /// <summary>
        /// The only content is the single element connector, converted by the overload below.
        /// </summary>
        public static Setup.ConventionalTechnologySetup Convert(V1_0R5.Setup.ConventionalTechnologySetup setup) {
            if (setup == null) return null;
            return new Setup.ConventionalTechnologySetup {
                SingleElementConnectorSetup=Convert(setup.SingleElementConnectorSetup)
            };
        }

        /// <summary>
        /// Probe assemblies go through the list overload, which keeps their order.
        /// </summary>
        public static Setup.SingleElementConnectorSetup Convert(V1_0R5.Setup.SingleElementConnectorSetup setup) {
            if (setup == null) return null;
            return new Setup.SingleElementConnectorSetup {
                ProbeAssembliesSetup=Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Converts probe assemblies in order and keeps null entries. Both single element and multi
        /// element connectors pass their assemblies through here.
        /// </summary>
        public static List<Setup.ProbeAssemblySetup> Convert(List<V1_0R5.Setup.ProbeAssemblySetup> setup) {
            if (setup == null) return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// All four probe assembly values, including LegCount, are assigned without change or range
        /// check.
        /// </summary>
        public static Setup.ProbeAssemblySetup Convert(V1_0R5.Setup.ProbeAssemblySetup setup) {
            if (setup == null) return null;
            return new Setup.ProbeAssemblySetup {
                ConnectorIdentifier=setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver=setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered=setup.ProbeAssemblyIsCentered,
                LegCount=setup.LegCount,
            };
        }
#endregion

#region PhasedArrayTechnologySetup
        /// <summary>
        /// Converts both connectors independently, so either one can be null in the result while
        /// the other is filled.
        /// </summary>
        public static Setup.PhasedArrayTechnologySetup Convert(V1_0R5.Setup.PhasedArrayTechnologySetup setup) {
            if (setup == null) return null;
            return new Setup.PhasedArrayTechnologySetup {
                SingleElementConnectorSetup=Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup=Convert(setup.MultiElementConnectorSetup)
            };
        }

        /// <summary>
        /// Same shape as the single element connector: only its probe assembly list is converted.
        /// </summary>
        public static Setup.MultiElementConnectorSetup Convert(V1_0R5.Setup.MultiElementConnectorSetup setup) {
            if (setup == null) return null;
            return new Setup.MultiElementConnectorSetup {
                ProbeAssembliesSetup=Convert(setup.ProbeAssembliesSetup)
            };
        }
#endregion

#region Version
        /// <summary>
        /// Major, Minor and Build are assigned unchanged, and the build type is mapped through the
        /// nested enum overload below.
        /// </summary>
        public static Setup.Version Convert(V1_0R5.Setup.Version setup) {
            if (setup == null) return null;
            return new Setup.Version {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// The build type enum is nested in each Version class, so the V1_0R5 and V1_0R6 nested
        /// types are paired explicitly, with the dictionary rebuilt on every call.
        /// </summary>
        public static Setup.Version.BuildType Convert(V1_0R5.Setup.Version.BuildType setup) {
            return new BidirectionalEnumDictionaryBuilder<V1_0R5.Setup.Version.BuildType, V1_0R6.Setup.Version.BuildType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
#endregion

    }
}
