/*
 * Translates a complete V1_0R11 model setup into the matching Setup types of the V1_0R12
 * namespace, building a new object tree. The ModelSetup overload is the entry point. It hands each
 * child property to the Convert overload that the compiler picks from that property's declared
 * type, so control goes down the tree depth-first until it reaches plain values, lists or enums.
 * Reference objects and lists map null to null, lists are mapped element by element, and enums are
 * translated through a BidirectionalEnumDictionaryBuilder built anew on each call. The class has
 * no fields, so calls share no state and may be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;

namespace ModelSetupHistory.V1_0R12
{
    /// <summary>
    /// Every method here is an overload of Convert, chosen by argument type. A V1_0R11 property can
    /// only be carried into its V1_0R12 counterpart once some overload accepts its type, because
    /// the target property is typed from the V1_0R12 namespace.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// A null setup gives null. Otherwise each section is converted on its own, so a null
        /// section in the source becomes a null section in the result instead of stopping the
        /// conversion.
        /// </summary>
        public static Setup.ModelSetup Convert(V1_0R11.Setup.ModelSetup setup)
        {
            if (setup == null) {
                return null;
            }
            // SaveFileName is the only top-level member assigned as is. Every other member goes
            // through an overload, including CreationVersion, whose nested BuildType enum is
            // translated too.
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
                SaveFileName = setup.SaveFileName,
                CreationVersion = Convert(setup.CreationVersion)
            };
        }

        /// <summary>
        /// Converts the cursor section: the two show flags are copied unchanged and only MovingMode
        /// needs translation.
        /// </summary>
        public static Setup.CursorsSetup Convert(V1_0R11.Setup.CursorsSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.CursorsSetup
            {
                MovingMode = Convert(setup.MovingMode),
                ShowCursor = setup.ShowCursor,
                ShowCursorValues = setup.ShowCursorValues
            };
        }

        /// <summary>
        /// Every enum overload has this shape. A builder is created for the source and target enum
        /// pair, filled by AutomaticFill, built into a bidirectional dictionary, and then asked to
        /// convert the single value. Nothing is cached, so each call rebuilds the dictionary, and a
        /// list of N enum values builds it N times.
        /// </summary>
        public static Setup.Enums.CursorMovingMode Convert(V1_0R11.Setup.Enums.CursorMovingMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.CursorMovingMode, Setup.Enums.CursorMovingMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Layout, group mode, screen mode and theme are enums, each translated by its own
        /// overload, and the palettes are a nested object. The flags, SaveDateTime, Notes and
        /// Header are assigned as is.
        /// </summary>
        public static Setup.GeneralDisplaySetup Convert(V1_0R11.Setup.GeneralDisplaySetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.GeneralDisplaySetup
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
        /// Each of the five palette families is a list handled by the List&lt;PaletteSetup&gt;
        /// overload. A missing family therefore stays null, while an empty family becomes a new
        /// empty list.
        /// </summary>
        public static Setup.PalettesSetup Convert(V1_0R11.Setup.PalettesSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.PalettesSetup
            {
                AmplitudePalettes = Convert(setup.AmplitudePalettes),
                PositionPalettes = Convert(setup.PositionPalettes),
                TofdPalettes = Convert(setup.TofdPalettes),
                TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes),
                TFMAmplitudePalettes = Convert(setup.TFMAmplitudePalettes)
            };
        }

        /// <summary>
        /// Shared list pattern: null stays null, and an empty list gives a new empty list.
        /// </summary>
        public static List<Setup.PaletteSetup> Convert(List<V1_0R11.Setup.PaletteSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            // Select(Convert) binds to the single-PaletteSetup overload by element type, so count
            // and order are kept and a null element maps to a null entry, for example [a, null, b]
            // gives [a', null, b'].
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts one palette.
        /// </summary>
        public static Setup.PaletteSetup Convert(V1_0R11.Setup.PaletteSetup setup)
        {
            if (setup == null) {
                return null;
            }
            // MainColors and SpecialColors are assigned without any Convert call, so the result
            // holds whatever the source holds for them.
            return new Setup.PaletteSetup
            {
                MainColors = setup.MainColors,
                SpecialColors = setup.SpecialColors
            };
        }

        /// <summary>
        /// Used for CurrentLayout in the general display section. Same dictionary pattern as the
        /// other enum overloads.
        /// </summary>
        public static Setup.Enums.LayoutType Convert(V1_0R11.Setup.Enums.LayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.LayoutType, Setup.Enums.LayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the layout group mode for the general display section.
        /// </summary>
        public static Setup.Enums.LayoutGroupMode Convert(V1_0R11.Setup.Enums.LayoutGroupMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.LayoutGroupMode, Setup.Enums.LayoutGroupMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the layout screen mode for the general display section.
        /// </summary>
        public static Setup.Enums.LayoutScreenMode Convert(V1_0R11.Setup.Enums.LayoutScreenMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.LayoutScreenMode, Setup.Enums.LayoutScreenMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the theme for the general display section.
        /// </summary>
        public static Setup.Enums.ThemeType Convert(V1_0R11.Setup.Enums.ThemeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.ThemeType, Setup.Enums.ThemeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Appearance and GridColor go through enum overloads. UltrasoundCellQuantity and
        /// AmplitudeCellQuantity are copied as is, with no range check at this step.
        /// </summary>
        public static Setup.AscanSetup Convert(V1_0R11.Setup.AscanSetup setup)
        {
            if (setup == null) {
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


        /// <summary>
        /// Translates the A-scan appearance.
        /// </summary>
        public static Setup.Enums.AscanAppearanceType Convert(V1_0R11.Setup.Enums.AscanAppearanceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.AscanAppearanceType, Setup.Enums.AscanAppearanceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the A-scan grid color.
        /// </summary>
        public static Setup.Enums.AscanGridColorType Convert(V1_0R11.Setup.Enums.AscanGridColorType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.AscanGridColorType, Setup.Enums.AscanGridColorType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ApplicationId is the only member translated. The name and the four version numbers are
        /// carried over unchanged, so they stay the values stored in the source setup.
        /// </summary>
        public static Setup.SoftwareInformationSetup Convert(V1_0R11.Setup.SoftwareInformationSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.SoftwareInformationSetup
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
        /// Translates the application identifier for the software information section.
        /// </summary>
        public static Setup.Enums.ApplicationType Convert(V1_0R11.Setup.Enums.ApplicationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.ApplicationType, Setup.Enums.ApplicationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// ModuleId and PlatformId are both enums, each translated by its own overload below.
        /// </summary>
        public static Setup.HardwareInformationSetup Convert(V1_0R11.Setup.HardwareInformationSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.HardwareInformationSetup
            {
                ModuleId = Convert(setup.ModuleId),
                PlatformId = Convert(setup.PlatformId)
            };
        }
        /// <summary>
        /// Translates the module identifier.
        /// </summary>
        public static Setup.Enums.ModuleType Convert(V1_0R11.Setup.Enums.ModuleType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.ModuleType, Setup.Enums.ModuleType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the platform identifier.
        /// </summary>
        public static Setup.Enums.PlatformType Convert(V1_0R11.Setup.Enums.PlatformType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.PlatformType, Setup.Enums.PlatformType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Wraps the group list together with the selected group's ID.
        /// </summary>
        public static Setup.GroupsSetup Convert(V1_0R11.Setup.GroupsSetup setup)
        {
            if (setup == null) {
                return null;
            }
            // CurrentGroupID is copied as is and is not checked here against the IDs in the
            // converted GroupSetupList.
            return new Setup.GroupsSetup
            {
                GroupSetupList = Convert(setup.GroupSetupList),
                CurrentGroupID = setup.CurrentGroupID,
            };
        }

        /// <summary>
        /// Maps every group through the single-group overload, keeping order and null entries.
        /// </summary>
        public static List<Setup.GroupSetup> Convert(List<V1_0R11.Setup.GroupSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts one group. ID, UserName, AutoName, CurrentGateID, CurrentContextID and the gain
        /// flag are copied, and GatesByContext is assigned as is. The correction and unit types,
        /// data source, reading setup, thickness settings, C-scan sources and positions go through
        /// their own overloads.
        /// </summary>
        public static Setup.GroupSetup Convert(V1_0R11.Setup.GroupSetup setup)
        {
            if (setup == null) {
                return null;
            }
            // FormationSetup has no source value read here, so every converted group gets a new
            // FormationSetup from its parameterless constructor instead of null.
            return new Setup.GroupSetup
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
                FormationSetup = new Setup.FormationSetup()
            };
        }

        /// <summary>
        /// Translates the group's ultrasound correction type.
        /// </summary>
        public static Setup.Enums.UltrasoundCorrectionType Convert(V1_0R11.Setup.Enums.UltrasoundCorrectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.UltrasoundCorrectionType, Setup.Enums.UltrasoundCorrectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the group's ultrasound unit type.
        /// </summary>
        public static Setup.Enums.UltrasoundUnitType Convert(V1_0R11.Setup.Enums.UltrasoundUnitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.UltrasoundUnitType, Setup.Enums.UltrasoundUnitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates the group's data source.
        /// </summary>
        public static Setup.Enums.DataSourceType Convert(V1_0R11.Setup.Enums.DataSourceType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.DataSourceType, Setup.Enums.DataSourceType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Readings is a list of lists of ReadingType and is converted by the two list overloads
        /// below. ReadingListId is copied.
        /// </summary>
        public static Setup.ReadingSetup Convert(V1_0R11.Setup.ReadingSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.ReadingSetup
            {
                Readings = Convert(setup.Readings),
                ReadingListId = setup.ReadingListId
            };
        }

        /// <summary>
        /// Outer level of the reading lists.
        /// </summary>
        public static List<List<Setup.Enums.ReadingType>> Convert(List<List<V1_0R11.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null) {
                return null;
            }
            // This Select picks the inner-list overload, which in turn picks the ReadingType
            // overload, so the nesting is kept: [[A, B], [], null] becomes [[A', B'], [], null].
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Inner level: maps each reading type, keeping order.
        /// </summary>
        public static List<Setup.Enums.ReadingType> Convert(List<V1_0R11.Setup.Enums.ReadingType> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Called once per reading, so each element rebuilds the enum dictionary.
        /// </summary>
        public static Setup.Enums.ReadingType Convert(V1_0R11.Setup.Enums.ReadingType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.ReadingType, Setup.Enums.ReadingType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Minimum and maximum thickness are copied unchanged, and their relative order is not
        /// checked at this step.
        /// </summary>
        public static Setup.ThicknessSettingsSetup Convert(V1_0R11.Setup.ThicknessSettingsSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.ThicknessSettingsSetup
            {
                MinimumThickness = setup.MinimumThickness,
                MaximumThickness = setup.MaximumThickness,
            };
        }

        /// <summary>
        /// Maps every C-scan source through the single-source overload.
        /// </summary>
        public static List<Setup.CScanSourceSetup> Convert(List<V1_0R11.Setup.CScanSourceSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The three Is flags are copied. Gate goes through the nullable GateID overload, so a
        /// source with no gate keeps no gate.
        /// </summary>
        public static Setup.CScanSourceSetup Convert(V1_0R11.Setup.CScanSourceSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.CScanSourceSetup
            {
                IsThickness = setup.IsThickness,
                IsPosition = setup.IsPosition,
                IsAmplitude = setup.IsAmplitude,
                Gate = Convert(setup.Gate)
            };
        }

        /// <summary>
        /// Nullable wrapper around the GateID enum translation.
        /// </summary>
        public static Setup.Enums.GateID? Convert(V1_0R11.Setup.Enums.GateID? setup)
        {
            // HasValue is tested first because the builder works on the non-nullable enum. Null
            // returns null; otherwise setup.Value is translated, and the result is implicitly
            // wrapped back into a nullable.
            if (!setup.HasValue) {
                return null;
            }
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.GateID, Setup.Enums.GateID>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup.Value);
        }

        /// <summary>
        /// Holds only the Positions list, which is mapped by the list overload below.
        /// </summary>
        public static Setup.GroupPositionSetup Convert(V1_0R11.Setup.GroupPositionSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.GroupPositionSetup
            {
                Positions = Convert(setup.Positions),
            };
        }

        /// <summary>
        /// Maps every position, keeping order and null entries.
        /// </summary>
        public static List<Setup.PositionSetup> Convert(List<V1_0R11.Setup.PositionSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Value is copied. Type and ReferenceAxisType are each translated by their enum overload.
        /// </summary>
        public static Setup.PositionSetup Convert(V1_0R11.Setup.PositionSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.PositionSetup
            {
                Value = setup.Value,
                Type = Convert(setup.Type),
                ReferenceAxisType = Convert(setup.ReferenceAxisType)
            };
        }

        /// <summary>
        /// Translates a position's type.
        /// </summary>
        public static Setup.Enums.PositionType Convert(V1_0R11.Setup.Enums.PositionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.PositionType, Setup.Enums.PositionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Translates a position's reference axis.
        /// </summary>
        public static Setup.Enums.AxisType Convert(V1_0R11.Setup.Enums.AxisType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.AxisType, Setup.Enums.AxisType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary()
                .Convert(setup);
        }

        /// <summary>
        /// Maps every alarm, keeping order and null entries.
        /// </summary>
        public static List<Setup.AlarmSetup> Convert(List<V1_0R11.Setup.AlarmSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts one alarm.
        /// </summary>
        public static Setup.AlarmSetup Convert(V1_0R11.Setup.AlarmSetup setup)
        {
            if (setup == null) {
                return null;
            }
            // ID, the enable flags, CountToRaise, Delay and HoldTime are copied unchanged, and
            // SelectedGroupIDs is assigned as is. Only the condition list and Operator are
            // translated.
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
                HoldTime = setup.HoldTime
            };
        }

        /// <summary>
        /// Maps every condition of an alarm, keeping order and null entries.
        /// </summary>
        public static List<Setup.AlarmConditionSetup> Convert(List<V1_0R11.Setup.AlarmConditionSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateID and IsSignaled are assigned directly. ThicknessLimitType uses the nullable
        /// overload, so a condition without a limit type keeps none.
        /// </summary>
        public static Setup.AlarmConditionSetup Convert(V1_0R11.Setup.AlarmConditionSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.AlarmConditionSetup
            {
                GateID = setup.GateID,
                IsSignaled = setup.IsSignaled,
                ThicknessLimitType = Convert(setup.ThicknessLimitType)
            };
        }

        /// <summary>
        /// Same null handling as the nullable GateID overload: no value gives null, and a value is
        /// translated through a freshly built dictionary.
        /// </summary>
        public static Setup.Enums.ThicknessLimitType? Convert(V1_0R11.Setup.Enums.ThicknessLimitType? setup)
        {
            if (!setup.HasValue) {
                return null;
            }
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.ThicknessLimitType, Setup.Enums.ThicknessLimitType>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup.Value);
        }

        /// <summary>
        /// Translates the operator that combines an alarm's conditions.
        /// </summary>
        public static Setup.Enums.BooleanOperator Convert(V1_0R11.Setup.Enums.BooleanOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.BooleanOperator, Setup.Enums.BooleanOperator>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        /// <summary>
        /// Maps every digital input, keeping order and null entries.
        /// </summary>
        public static List<Setup.DigitalInputSetup> Convert(List<V1_0R11.Setup.DigitalInputSetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ID and IsEnabled are copied. Only InputCommand is translated.
        /// </summary>
        public static Setup.DigitalInputSetup Convert(V1_0R11.Setup.DigitalInputSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.DigitalInputSetup
            {
                ID = setup.ID,
                InputCommand = Convert(setup.InputCommand),
                IsEnabled = setup.IsEnabled
            };
        }

        /// <summary>
        /// Translates the command bound to a digital input.
        /// </summary>
        public static Setup.Enums.DigitalInputCommand Convert(V1_0R11.Setup.Enums.DigitalInputCommand setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Enums.DigitalInputCommand, Setup.Enums.DigitalInputCommand>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }

        /// <summary>
        /// Plate and Pipe each go through the overload that matches their declared type, and either
        /// may be null independently of the other.
        /// </summary>
        public static Setup.SpecimenSetup Convert(V1_0R11.Setup.SpecimenSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.SpecimenSetup
            {
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
            };
        }

        /// <summary>
        /// Only Weld is carried into the new part object.
        /// </summary>
        public static Setup.WeldedPartSetup Convert(V1_0R11.Setup.WeldedPartSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.WeldedPartSetup
            {
                Weld = Convert(setup.Weld)
            };
        }

        /// <summary>
        /// HasRoot and HasOffset are copied unchanged.
        /// </summary>
        public static Setup.WeldSetup Convert(V1_0R11.Setup.WeldSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.WeldSetup
            {
                HasRoot = setup.HasRoot,
                HasOffset = setup.HasOffset,
            };
        }

        /// <summary>
        /// Carries only the single-element connector.
        /// </summary>
        public static Setup.ConventionalTechnologySetup Convert(V1_0R11.Setup.ConventionalTechnologySetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
            };
        }

        /// <summary>
        /// Converts a single-element connector by mapping its probe assembly list.
        /// </summary>
        public static Setup.SingleElementConnectorSetup Convert(V1_0R11.Setup.SingleElementConnectorSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Shared by single- and multi-element connectors, so any change to how probe assemblies
        /// are converted affects both technologies.
        /// </summary>
        public static List<Setup.ProbeAssemblySetup> Convert(List<V1_0R11.Setup.ProbeAssemblySetup> setup)
        {
            if (setup == null) {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ConnectorIdentifier, both probe assembly flags and LegCount are copied unchanged.
        /// </summary>
        public static Setup.ProbeAssemblySetup Convert(V1_0R11.Setup.ProbeAssemblySetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.ProbeAssemblySetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
                LegCount = setup.LegCount
            };
        }

        /// <summary>
        /// Reuses the same single-element connector overload as the conventional technology, plus
        /// the multi-element one below.
        /// </summary>
        public static Setup.PhasedArrayTechnologySetup Convert(V1_0R11.Setup.PhasedArrayTechnologySetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
                MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
            };
        }

        /// <summary>
        /// Maps its probe assemblies through the same list overload as the single-element
        /// connector.
        /// </summary>
        public static Setup.MultiElementConnectorSetup Convert(V1_0R11.Setup.MultiElementConnectorSetup setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
            };
        }

        /// <summary>
        /// Major, Minor and Build are copied. Type is the nested BuildType enum and is translated
        /// by the overload below.
        /// </summary>
        public static Setup.Version Convert(V1_0R11.Setup.Version setup)
        {
            if (setup == null) {
                return null;
            }
            return new Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// Translates the build type nested in Version, for the setup's creation version.
        /// </summary>
        public static Setup.Version.BuildType Convert(V1_0R11.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R11.Setup.Version.BuildType, Setup.Version.BuildType>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
        }
    }
}
