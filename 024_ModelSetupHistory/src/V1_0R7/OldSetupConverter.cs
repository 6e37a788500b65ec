/*
 * Converts a V1_0R6 model setup object graph into a new V1_0R7 graph. The root Convert builds the
 * R7 ModelSetup and fills each section by calling other Convert overloads, which recurse down to
 * leaf values. The compiler picks each overload from the static type of its argument. Class and
 * list converters return null for null input, so an absent section stays absent. Enum values go
 * through a bidirectional dictionary built on every call, except ReadingType, which is parsed from
 * its name. Numbers, strings, flags and identifiers are assigned directly, and the converters keep
 * no state between calls.
 */
using ModelSetupHistory;
using ModelSetupHistory.V1_0R6.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ModelSetupHistory.V1_0R7
{
    /// <summary>
    /// A stateless set of one-way converters from V1_0R6 setup types to their V1_0R7 counterparts.
    /// Every method is named Convert, so a property in an initializer binds to whichever overload
    /// accepts its declared type. If a new nested type is added to either version, it needs a
    /// matching overload here, or any call site passing it will fail to compile unless another
    /// overload accepts it.
    /// </summary>
    static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. A null input returns null instead of throwing. Each
        /// section is converted on its own, so a null Ascan, for example, gives a null Ascan in the
        /// result while every other section is still converted.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.ModelSetup Convert(ModelSetupHistory.V1_0R6.Setup.ModelSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            // SaveFileName is the only member here taken over without a converter; every other
            // member recurses through the Convert overload that matches its type.
            return new ModelSetupHistory.V1_0R7.Setup.ModelSetup()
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
        /// Only MovingMode needs mapping between the enum versions. All cursor positions and the
        /// two show flags are assigned unchanged, so positions keep the same numeric values and no
        /// range check is applied.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.CursorsSetup Convert(ModelSetupHistory.V1_0R6.Setup.CursorsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.CursorsSetup()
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
        /// Creates a new BaseUtil.Net builder, lets AutomaticFill pair the members of the two
        /// CursorMovingMode enums, builds the two-way dictionary with the false argument, and
        /// converts the value through it. Nothing is cached, so each call rebuilds the map. How a
        /// member without a partner is treated is decided by that builder, not by this class. The
        /// same pattern is used for every enum below except ReadingType.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.CursorMovingMode Convert(ModelSetupHistory.V1_0R6.Setup.Enums.CursorMovingMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.CursorMovingMode, ModelSetupHistory.V1_0R7.Setup.Enums.CursorMovingMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Palettes, layout, group mode, screen mode and theme are converted. The display flags,
        /// PercentageMode, SaveDateTime, Notes and Header are assigned directly without change.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.GeneralDisplaySetup Convert(ModelSetupHistory.V1_0R6.Setup.GeneralDisplaySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.GeneralDisplaySetup()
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
        /// Each of the four palette lists goes through the PaletteSetup list overload on its own,
        /// so one null list does not affect the others.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.PalettesSetup Convert(ModelSetupHistory.V1_0R6.Setup.PalettesSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.PalettesSetup()
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes)
            };
        }

        /// <summary>
        /// The method group Convert binds to the single PaletteSetup overload. Order and count are
        /// preserved, and null elements stay null because the element converter returns null. For
        /// example, [p1, null, p2] becomes [c1, null, c2], and an empty list gives a new empty
        /// list.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.PaletteSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.PaletteSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are assigned as they are, with no conversion of individual
        /// colors.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.PaletteSetup Convert(ModelSetupHistory.V1_0R6.Setup.PaletteSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.PaletteSetup()
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }

        /// <summary>
        /// Maps the layout enum with the per-call dictionary pattern described for
        /// CursorMovingMode.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.LayoutType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.LayoutType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.LayoutType, ModelSetupHistory.V1_0R7.Setup.Enums.LayoutType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the layout group mode with the same per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.LayoutGroupMode Convert(ModelSetupHistory.V1_0R6.Setup.Enums.LayoutGroupMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.LayoutGroupMode, ModelSetupHistory.V1_0R7.Setup.Enums.LayoutGroupMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the layout screen mode with the same per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.LayoutScreenMode Convert(ModelSetupHistory.V1_0R6.Setup.Enums.LayoutScreenMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.LayoutScreenMode, ModelSetupHistory.V1_0R7.Setup.Enums.LayoutScreenMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the theme enum with the same per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.ThemeType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.ThemeType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.ThemeType, ModelSetupHistory.V1_0R7.Setup.Enums.ThemeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Appearance and GridColor go through enum converters. The show flags and both cell
        /// quantities are copied unchanged, with no check that the cell counts are positive.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.AscanSetup Convert(ModelSetupHistory.V1_0R6.Setup.AscanSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.AscanSetup()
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
        /// Maps the A-scan appearance with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.AscanAppearanceType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.AscanAppearanceType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.AscanAppearanceType, ModelSetupHistory.V1_0R7.Setup.Enums.AscanAppearanceType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the grid color enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.AscanGridColorType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.AscanGridColorType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.AscanGridColorType, ModelSetupHistory.V1_0R7.Setup.Enums.AscanGridColorType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Only ApplicationId needs an enum mapping. ApplicationName and the four version numbers
        /// are assigned directly. This is separate from CreationVersion, which goes through the
        /// Version converter at the end.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.SoftwareInformationSetup Convert(ModelSetupHistory.V1_0R6.Setup.SoftwareInformationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.SoftwareInformationSetup()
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
        /// Maps the application enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.ApplicationType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.ApplicationType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.ApplicationType, ModelSetupHistory.V1_0R7.Setup.Enums.ApplicationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Both members are enums, so this method only delegates to the ModuleType and PlatformType
        /// converters.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.HardwareInformationSetup Convert(ModelSetupHistory.V1_0R6.Setup.HardwareInformationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.HardwareInformationSetup()
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId)
            };
        }

        /// <summary>
        /// Maps the module enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.ModuleType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.ModuleType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.ModuleType, ModelSetupHistory.V1_0R7.Setup.Enums.ModuleType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the platform enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.PlatformType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.PlatformType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.PlatformType, ModelSetupHistory.V1_0R7.Setup.Enums.PlatformType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// CurrentGroupID is copied unchanged and is not checked against the IDs in the converted
        /// list. It matches a group only if it already did in the source.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.GroupsSetup Convert(ModelSetupHistory.V1_0R6.Setup.GroupsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.GroupsSetup()
            {
                GroupSetupList = Convert(setup.GroupSetupList),
                CurrentGroupID = setup.CurrentGroupID
            };
        }

        /// <summary>
        /// Converts each group in order. Null entries stay null and an empty list gives an empty
        /// list.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.GroupSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.GroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID, CurrentGateID and CurrentContextID keep their values, so references between groups,
        /// gates and contexts still point to the same identifiers after conversion. GatesByContext
        /// is assigned directly. Reading, thickness, C-scan and position data recurse through their
        /// own converters.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.GroupSetup Convert(ModelSetupHistory.V1_0R6.Setup.GroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.GroupSetup()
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
        /// Maps the correction type with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundCorrectionType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.UltrasoundCorrectionType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.UltrasoundCorrectionType, ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundCorrectionType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the unit type with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundUnitType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.UltrasoundUnitType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.UltrasoundUnitType, ModelSetupHistory.V1_0R7.Setup.Enums.UltrasoundUnitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the data source enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.DataSourceType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.DataSourceType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.DataSourceType, ModelSetupHistory.V1_0R7.Setup.Enums.DataSourceType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Readings is a list of lists and goes through the nested list overload. ReadingListId is
        /// copied unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.ReadingSetup Convert(ModelSetupHistory.V1_0R6.Setup.ReadingSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.ReadingSetup()
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }

        /// <summary>
        /// Each inner list goes through the ReadingType list overload. A null inner list stays null
        /// and the outer order is kept. For example, [[A, B], null, []] becomes [[A', B'], null,
        /// []].
        /// </summary>
        public static List<List<ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType>> Convert(List<List<ModelSetupHistory.V1_0R6.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ReadingType is an enum value type, so elements cannot be null here. Each element is
        /// mapped by the name-based converter below.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType> Convert(List<ModelSetupHistory.V1_0R6.Setup.Enums.ReadingType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Unlike the other enums, this one is matched by name. The R6 value is turned into a
        /// string with ToString and parsed as the R7 enum, case-sensitively. A member with the same
        /// name in both enums maps across even if its numeric value differs. A value that is not a
        /// named member becomes a string of digits, which TryParse accepts as a number, so it keeps
        /// the same number.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.ReadingType setup)
        {
            // The bool returned by TryParse is ignored. When the name does not exist in the R7
            // enum, result stays at its default, the R7 value 0, and the caller cannot tell this
            // apart from a real match to that value.
            Enum.TryParse(setup.ToString(), out ModelSetupHistory.V1_0R7.Setup.Enums.ReadingType result);
            return result;
        }

        /// <summary>
        /// Both limits are copied unchanged. Nothing checks that MinimumThickness is not greater
        /// than MaximumThickness.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.ThicknessSettingsSetup Convert(ModelSetupHistory.V1_0R6.Setup.ThicknessSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.ThicknessSettingsSetup()
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness
            };
        }

        /// <summary>
        /// Converts each C-scan source in order, with null entries kept as null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.CScanSourceSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.CScanSourceSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The three source flags are copied. Gate is a nullable enum, so it goes through the
        /// nullable GateID overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.CScanSourceSetup Convert(ModelSetupHistory.V1_0R6.Setup.CScanSourceSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.CScanSourceSetup()
            {
                IsThickness = setup.IsThickness,
                IsPosition = setup.IsPosition,
                IsAmplitude = setup.IsAmplitude,
                Gate = Convert(setup.Gate)
            };
        }

        /// <summary>
        /// A null gate stays null. Otherwise the value is unwrapped, mapped through the per-call
        /// dictionary, and wrapped again in the nullable R7 return type.
        /// </summary>
        public static Nullable<ModelSetupHistory.V1_0R7.Setup.Enums.GateID> Convert(Nullable<ModelSetupHistory.V1_0R6.Setup.Enums.GateID> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.GateID, ModelSetupHistory.V1_0R7.Setup.Enums.GateID>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup.Value);
        }

        /// <summary>
        /// Only wraps the Positions list, which keeps the null handling of the list overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.GroupPositionSetup Convert(ModelSetupHistory.V1_0R6.Setup.GroupPositionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.GroupPositionSetup()
            {
                Positions = Convert(setup.Positions)
            };
        }

        /// <summary>
        /// Converts each position in order. Null entries stay null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.PositionSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.PositionSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Value is copied unchanged. Only the position type and the reference axis need enum
        /// mapping.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.PositionSetup Convert(ModelSetupHistory.V1_0R6.Setup.PositionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.PositionSetup()
            {
                Value = setup.Value,
                Type = Convert(setup.Type),
                ReferenceAxisType = Convert(setup.ReferenceAxisType)
            };
        }

        /// <summary>
        /// Maps the position type with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.PositionType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.PositionType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.PositionType, ModelSetupHistory.V1_0R7.Setup.Enums.PositionType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Maps the axis enum with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.AxisType Convert(ModelSetupHistory.V1_0R6.Setup.Enums.AxisType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.AxisType, ModelSetupHistory.V1_0R7.Setup.Enums.AxisType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Converts each alarm in order, with null entries kept as null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.AlarmSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// SelectedGroupIDs is assigned directly and its IDs are not remapped; this fits group IDs
        /// being copied unchanged above. CountToRaise, Delay and HoldTime keep their numeric
        /// values, with no unit change.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.AlarmSetup Convert(ModelSetupHistory.V1_0R6.Setup.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.AlarmSetup()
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
        /// Converts each alarm condition in order. Null entries stay null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.AlarmConditionSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.AlarmConditionSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateID is assigned without going through the GateID converter, unlike
        /// CScanSourceSetup.Gate. Its declared type must therefore already be assignable to the R7
        /// property. ThicknessLimitType is a nullable enum and uses the nullable overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.AlarmConditionSetup Convert(ModelSetupHistory.V1_0R6.Setup.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.AlarmConditionSetup()
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }

        /// <summary>
        /// A null limit type stays null. A present value is unwrapped, mapped through the per-call
        /// dictionary, and returned as the nullable R7 type.
        /// </summary>
        public static Nullable<ModelSetupHistory.V1_0R7.Setup.Enums.ThicknessLimitType> Convert(Nullable<ModelSetupHistory.V1_0R6.Setup.Enums.ThicknessLimitType> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.ThicknessLimitType, ModelSetupHistory.V1_0R7.Setup.Enums.ThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup.Value);
        }

        /// <summary>
        /// Maps the operator that combines alarm conditions, using the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.BooleanOperator Convert(ModelSetupHistory.V1_0R6.Setup.Enums.BooleanOperator setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.BooleanOperator, ModelSetupHistory.V1_0R7.Setup.Enums.BooleanOperator>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Converts each digital input in order, with null entries kept as null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.DigitalInputSetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.DigitalInputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and IsEnabled are copied. Only the command needs an enum mapping.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.DigitalInputSetup Convert(ModelSetupHistory.V1_0R6.Setup.DigitalInputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.DigitalInputSetup()
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }

        /// <summary>
        /// Maps the input command with the per-call dictionary pattern.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Enums.DigitalInputCommand Convert(ModelSetupHistory.V1_0R6.Setup.Enums.DigitalInputCommand setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Enums.DigitalInputCommand, ModelSetupHistory.V1_0R7.Setup.Enums.DigitalInputCommand>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }

        /// <summary>
        /// Plate and Pipe each bind to the Convert overload that matches their declared type.
        /// Either one may be null independently.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.SpecimenSetup Convert(ModelSetupHistory.V1_0R6.Setup.SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.SpecimenSetup()
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe)
            };
        }

        /// <summary>
        /// Only the weld description is carried over, through the WeldSetup converter.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.WeldedPartSetup Convert(ModelSetupHistory.V1_0R6.Setup.WeldedPartSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.WeldedPartSetup()
            {
                Weld = Convert(setup.Weld)
            };
        }

        /// <summary>
        /// Both flags are copied unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.WeldSetup Convert(ModelSetupHistory.V1_0R6.Setup.WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.WeldSetup()
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset
            };
        }

        /// <summary>
        /// Carries over only the single-element connector, through the converter that phased-array
        /// setups also use.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.ConventionalTechnologySetup Convert(ModelSetupHistory.V1_0R6.Setup.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.ConventionalTechnologySetup()
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
            };
        }

        /// <summary>
        /// Delegates the probe assemblies to the shared list overload. Conventional and
        /// phased-array single-element connectors therefore convert the same way.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.SingleElementConnectorSetup Convert(ModelSetupHistory.V1_0R6.Setup.SingleElementConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Converts each probe assembly in order. Null entries stay null and empty lists stay
        /// empty.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R7.Setup.ProbeAssemblySetup> Convert(List<ModelSetupHistory.V1_0R6.Setup.ProbeAssemblySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }

            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Every member is a plain value copied unchanged, including LegCount, which gets no range
        /// check.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.ProbeAssemblySetup Convert(ModelSetupHistory.V1_0R6.Setup.ProbeAssemblySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.ProbeAssemblySetup()
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount
            };
        }

        /// <summary>
        /// The two connectors are converted independently. The single-element one reuses the
        /// converter used for conventional setups.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.PhasedArrayTechnologySetup Convert(ModelSetupHistory.V1_0R6.Setup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
            };
        }

        /// <summary>
        /// Reuses the ProbeAssemblySetup list overload, so multi-element and single-element
        /// connectors produce the same R7 probe assembly type.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.MultiElementConnectorSetup Convert(ModelSetupHistory.V1_0R6.Setup.MultiElementConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Major, Minor and Build are copied as they are, so the result still records the version
        /// that created the original setup; it is not stamped with a new one. Only the nested build
        /// type needs mapping.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Version Convert(ModelSetupHistory.V1_0R6.Setup.Version setup)
        {
            if (setup == null)
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R7.Setup.Version()
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// Maps the nested BuildType enum of Version with the same per-call dictionary pattern as
        /// the top-level enums.
        /// </summary>
        public static ModelSetupHistory.V1_0R7.Setup.Version.BuildType Convert(ModelSetupHistory.V1_0R6.Setup.Version.BuildType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R6.Setup.Version.BuildType, ModelSetupHistory.V1_0R7.Setup.Version.BuildType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
        }
    }
}
