/*
 * Rebuilds a V1_0R3 model setup object graph as the matching V1_0R4 types, with one static Convert
 * overload for each source type. The top-level ModelSetup overload passes each property to the
 * overload chosen by that property's declared type, so a single call walks the whole graph
 * depth-first through nested setups, lists and enums. Reference-type overloads turn null into null
 * and otherwise build a new target object. List overloads map element by element with LINQ, and
 * enum overloads hand the value to a bidirectional dictionary that is built again on each call. No
 * fields are kept between calls, and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R3.Setup;
using ModelSetupHistory.V1_0R3.Setup.Enums;
using ModelSetupHistory.V1_0R4.Setup;
using ModelSetupHistory.V1_0R4.Setup.Enums;
using BaseUtil.Net;

namespace ModelSetupHistory.V1_0R4
{
    /// <summary>
    /// All members are overloads of one name, so the compiler picks the one that runs from the
    /// static type of each argument. A new nested type needs its own overload here before a
    /// property of that type can be passed to Convert.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. SaveFileName is the only top-level property assigned
        /// directly; every other property goes through its type's overload. A null input gives a
        /// null result rather than an empty V1_0R4 setup, so callers must handle null.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.ModelSetup Convert( ModelSetupHistory.V1_0R3.Setup.ModelSetup setup )
        {
            // Every reference-type overload below repeats this guard before reading members. A
            // missing branch in the old graph therefore becomes a missing branch in the new one
            // instead of throwing NullReferenceException partway through.
            if( setup == null )
            {
                return null;
            }

            // Each initializer entry reads only its own source property, so the sub-conversions do
            // not depend on one another's results.
            return new ModelSetupHistory.V1_0R4.Setup.ModelSetup()
            {
                Cursors = Convert( setup.Cursors ) ,
                GeneralDisplay = Convert( setup.GeneralDisplay ) ,
                Ascan = Convert( setup.Ascan ) ,
                SoftwareInformation = Convert( setup.SoftwareInformation ) ,
                HardwareInformation = Convert( setup.HardwareInformation ) ,
                GroupSetups = Convert( setup.GroupSetups ) ,
                Alarms = Convert( setup.Alarms ) ,
                DigitalInputs = Convert( setup.DigitalInputs ) ,
                Specimen = Convert( setup.Specimen ) ,
                ConventionalTechnologySetup = Convert( setup.ConventionalTechnologySetup ) ,
                PhasedArrayTechnologySetup = Convert( setup.PhasedArrayTechnologySetup ) ,
                SaveFileName = setup.SaveFileName ,
                CreationVersion = Convert( setup.CreationVersion ) ,
            };
        }

        /// <summary>
        /// Copies all cursor positions and the two show flags across unchanged; only MovingMode
        /// needs an enum mapping.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.CursorsSetup Convert( ModelSetupHistory.V1_0R3.Setup.CursorsSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.CursorsSetup()
            {
                MovingMode = Convert( setup.MovingMode ) ,
                AmplitudeMeasureCursorPosition = setup.AmplitudeMeasureCursorPosition ,
                AmplitudeReferenceCursorPosition = setup.AmplitudeReferenceCursorPosition ,
                UltrasoundReferenceCursorPosition = setup.UltrasoundReferenceCursorPosition ,
                UltrasoundMeasureCursorPosition = setup.UltrasoundMeasureCursorPosition ,
                IndexReferenceCursorPosition = setup.IndexReferenceCursorPosition ,
                IndexMeasureCursorPosition = setup.IndexMeasureCursorPosition ,
                ScanReferenceCursorPosition = setup.ScanReferenceCursorPosition ,
                ScanMeasureCursorPosition = setup.ScanMeasureCursorPosition ,
                ScanDataCursorPosition = setup.ScanDataCursorPosition ,
                IndexDataCursorPosition = setup.IndexDataCursorPosition ,
                ShowCursor = setup.ShowCursor ,
                ShowCursorValues = setup.ShowCursorValues ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.CursorMovingMode Convert( ModelSetupHistory.V1_0R3.Setup.Enums.CursorMovingMode setup )
        {
            // Creates a new builder, fills it with AutomaticFill, builds the bidirectional
            // dictionary and looks up the value, all on every call. Nothing is cached, so
            // converting a setup repeats this work for each enum value. Every other enum overload
            // in this class follows the same pattern with its own type pair.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.CursorMovingMode, ModelSetupHistory.V1_0R4.Setup.Enums.CursorMovingMode>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// CurrentLayout, LayoutGroupMode, LayoutScreenMode and Theme go through enum overloads.
        /// The group and context ids, the show flags, PercentageMode, SaveDateTime, Notes and
        /// Header are assigned directly.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.GeneralDisplaySetup Convert( ModelSetupHistory.V1_0R3.Setup.GeneralDisplaySetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.GeneralDisplaySetup()
            {
                PalettesSetup = Convert( setup.PalettesSetup ) ,
                CurrentGroupId = setup.CurrentGroupId ,
                CurrentContextId = setup.CurrentContextId ,
                CurrentLayout = Convert( setup.CurrentLayout ) ,
                LayoutGroupMode = Convert( setup.LayoutGroupMode ) ,
                LayoutScreenMode = Convert( setup.LayoutScreenMode ) ,
                ShowIndicationTable = setup.ShowIndicationTable ,
                Theme = Convert( setup.Theme ) ,
                ShowHelpInWizard = setup.ShowHelpInWizard ,
                PercentageMode = setup.PercentageMode ,
                ShowWeld = setup.ShowWeld ,
                ShowLegs = setup.ShowLegs ,
                SaveDateTime = setup.SaveDateTime ,
                Notes = setup.Notes ,
                Header = setup.Header ,
            };
        }

        /// <summary>
        /// All four palette lists pass through the PaletteSetup list overload, so a null list stays
        /// null and an empty list becomes a new empty list.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.PalettesSetup Convert( ModelSetupHistory.V1_0R3.Setup.PalettesSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.PalettesSetup()
            {
                AmplitudePalettes = Convert( setup.AmplitudePalettes ) ,
                PositionPalettes = Convert( setup.PositionPalettes ) ,
                TofdPalettes = Convert( setup.TofdPalettes ) ,
                TFMZoneOfInfluencePalettes = Convert( setup.TFMZoneOfInfluencePalettes ) ,
            };
        }

        /// <summary>
        /// Select(Convert) binds to the single PaletteSetup overload by element type, and ToList
        /// materializes the result at once. Example: a three-item list whose second item is null
        /// gives a new three-item list with null in the second slot, because the element overload
        /// returns null for it.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.PaletteSetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.PaletteSetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// MainColors and SpecialColors are assigned directly rather than passed through a Convert
        /// overload, so the V1_0R4 palette holds whatever the V1_0R3 properties return.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.PaletteSetup Convert( ModelSetupHistory.V1_0R3.Setup.PaletteSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.PaletteSetup()
            {
                MainColors = setup.MainColors ,
                SpecialColors = setup.SpecialColors ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.LayoutType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.LayoutType setup )
        {
            // Maps LayoutType between the two versions with the same rebuild-then-look-up pattern
            // as the cursor moving mode.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.LayoutType, ModelSetupHistory.V1_0R4.Setup.Enums.LayoutType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.LayoutGroupMode Convert( ModelSetupHistory.V1_0R3.Setup.Enums.LayoutGroupMode setup )
        {
            // Maps LayoutGroupMode between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.LayoutGroupMode, ModelSetupHistory.V1_0R4.Setup.Enums.LayoutGroupMode>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.LayoutScreenMode Convert( ModelSetupHistory.V1_0R3.Setup.Enums.LayoutScreenMode setup )
        {
            // Maps LayoutScreenMode between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.LayoutScreenMode, ModelSetupHistory.V1_0R4.Setup.Enums.LayoutScreenMode>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.ThemeType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.ThemeType setup )
        {
            // Maps ThemeType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.ThemeType, ModelSetupHistory.V1_0R4.Setup.Enums.ThemeType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Appearance and GridColor are the only Ascan properties that need enum overloads. The
        /// show flags and both cell quantities pass through unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.AscanSetup Convert( ModelSetupHistory.V1_0R3.Setup.AscanSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.AscanSetup()
            {
                Appearance = Convert( setup.Appearance ) ,
                ShowReadings = setup.ShowReadings ,
                ShowEnvelope = setup.ShowEnvelope ,
                ShowSizingCurves = setup.ShowSizingCurves ,
                ShowTcgGainCurve = setup.ShowTcgGainCurve ,
                ShowReferenceAmplitude = setup.ShowReferenceAmplitude ,
                ShowGrid = setup.ShowGrid ,
                UltrasoundCellQuantity = setup.UltrasoundCellQuantity ,
                AmplitudeCellQuantity = setup.AmplitudeCellQuantity ,
                GridColor = Convert( setup.GridColor ) ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.AscanAppearanceType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.AscanAppearanceType setup )
        {
            // Maps AscanAppearanceType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.AscanAppearanceType, ModelSetupHistory.V1_0R4.Setup.Enums.AscanAppearanceType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.AscanGridColorType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.AscanGridColorType setup )
        {
            // Maps AscanGridColorType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.AscanGridColorType, ModelSetupHistory.V1_0R4.Setup.Enums.AscanGridColorType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// ApplicationName and the four version numbers are copied as they are; only ApplicationId
        /// is mapped as an enum.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.SoftwareInformationSetup Convert( ModelSetupHistory.V1_0R3.Setup.SoftwareInformationSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.SoftwareInformationSetup()
            {
                ApplicationId = Convert( setup.ApplicationId ) ,
                ApplicationName = setup.ApplicationName ,
                MajorVersion = setup.MajorVersion ,
                MinorVersion = setup.MinorVersion ,
                RevisionVersion = setup.RevisionVersion ,
                BuildVersion = setup.BuildVersion ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.ApplicationType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.ApplicationType setup )
        {
            // Maps ApplicationType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.ApplicationType, ModelSetupHistory.V1_0R4.Setup.Enums.ApplicationType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// ModuleId and PlatformId are both enum-typed, and each one goes through its own overload
        /// below.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.HardwareInformationSetup Convert( ModelSetupHistory.V1_0R3.Setup.HardwareInformationSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.HardwareInformationSetup()
            {
                ModuleId = Convert( setup.ModuleId ) ,
                PlatformId = Convert( setup.PlatformId ) ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.ModuleType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.ModuleType setup )
        {
            // Maps ModuleType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.ModuleType, ModelSetupHistory.V1_0R4.Setup.Enums.ModuleType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.PlatformType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.PlatformType setup )
        {
            // Maps PlatformType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.PlatformType, ModelSetupHistory.V1_0R4.Setup.Enums.PlatformType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Converts groups one by one in source order, so group positions stay the same. A null
        /// group entry stays null in the result.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.GroupSetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.GroupSetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// IDs, names, the context flag, EnableReferenceDb, GatesByContext and CurrentGateID are
        /// assigned directly. The correction type, unit type and data source go through enum
        /// overloads, and ReadingSetup and ThicknessSettings through their class overloads.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.GroupSetup Convert( ModelSetupHistory.V1_0R3.Setup.GroupSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            // CScanSources has no V1_0R3 counterpart, so every converted group gets a new empty
            // list rather than null. Code reading V1_0R4 groups produced here can therefore
            // enumerate it without a null check.
            return new ModelSetupHistory.V1_0R4.Setup.GroupSetup()
            {
                ID = setup.ID ,
                UltrasoundCorrectionType = Convert( setup.UltrasoundCorrectionType ) ,
                UltrasoundUnitType = Convert( setup.UltrasoundUnitType ) ,
                UserName = setup.UserName ,
                AutoName = setup.AutoName ,
                TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext ,
                DataSource = Convert( setup.DataSource ) ,
                EnableReferenceDb = setup.EnableReferenceDb ,
                GatesByContext = setup.GatesByContext ,
                CurrentGateID = setup.CurrentGateID,
                ReadingSetup = Convert( setup.ReadingSetup ) ,
                ThicknessSettings = Convert( setup.ThicknessSettings ) ,
                CScanSources = new List<ModelSetupHistory.V1_0R4.Setup.CScanSourceSetup>() ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundCorrectionType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.UltrasoundCorrectionType setup )
        {
            // Maps UltrasoundCorrectionType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.UltrasoundCorrectionType, ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundCorrectionType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundUnitType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.UltrasoundUnitType setup )
        {
            // Maps UltrasoundUnitType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.UltrasoundUnitType, ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundUnitType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.DataSourceType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.DataSourceType setup )
        {
            // Maps DataSourceType between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.DataSourceType, ModelSetupHistory.V1_0R4.Setup.Enums.DataSourceType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Readings is a list of lists and goes through the nested-list overload; ReadingListId is
        /// copied unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.ReadingSetup Convert( ModelSetupHistory.V1_0R3.Setup.ReadingSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.ReadingSetup()
            {
                Readings = Convert( setup.Readings ) ,
                ReadingListId = setup.ReadingListId ,
            };
        }

        /// <summary>
        /// The outer Select binds to the List&lt;ReadingType&gt; overload below, which in turn maps
        /// each enum value. Example: [[a, b], [], null] gives three inner results: a new two-item
        /// list of mapped values, a new empty list, and null.
        /// </summary>
        public static List<List<ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType>> Convert( List<List<ModelSetupHistory.V1_0R3.Setup.Enums.ReadingType>> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// Maps one inner reading row, keeping item order and count. The elements are enum values,
        /// so there is no null-element case at this level.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType> Convert( List<ModelSetupHistory.V1_0R3.Setup.Enums.ReadingType> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType Convert( ModelSetupHistory.V1_0R3.Setup.Enums.ReadingType setup )
        {
            // Maps ReadingType between the two versions. It is called once for every reading in
            // every row, and the dictionary is rebuilt each time.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.ReadingType, ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Both thickness bounds are copied unchanged; no relation between MinimumThickness and
        /// MaximumThickness is checked here.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.ThicknessSettingsSetup Convert( ModelSetupHistory.V1_0R3.Setup.ThicknessSettingsSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.ThicknessSettingsSetup()
            {
                MinimumThickness = setup.MinimumThickness ,
                MaximumThickness = setup.MaximumThickness ,
            };
        }

        /// <summary>
        /// Converts alarms in source order; a null alarm entry stays null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.AlarmSetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.AlarmSetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// SelectedGroupIDs is assigned directly, while AlarmConditions and Operator are converted.
        /// CountToRaise, Delay and HoldTime pass through unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.AlarmSetup Convert( ModelSetupHistory.V1_0R3.Setup.AlarmSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.AlarmSetup()
            {
                ID = setup.ID ,
                IsEnabled = setup.IsEnabled ,
                IsBuzzerEnabled = setup.IsBuzzerEnabled ,
                IsDigitalOutputEnabled = setup.IsDigitalOutputEnabled ,
                SelectedGroupIDs = setup.SelectedGroupIDs ,
                AlarmConditions = Convert( setup.AlarmConditions ) ,
                Operator = Convert( setup.Operator ) ,
                CountToRaise = setup.CountToRaise ,
                Delay = setup.Delay ,
                HoldTime = setup.HoldTime ,
            };
        }

        /// <summary>
        /// Converts each alarm condition in order. Each one goes through the element overload
        /// below, which handles the nullable limit type.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.AlarmConditionSetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.AlarmConditionSetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// GateID and IsSignaled are copied, and ThicknessLimitType binds to the nullable enum
        /// overload because the property is nullable.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.AlarmConditionSetup Convert( ModelSetupHistory.V1_0R3.Setup.AlarmConditionSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.AlarmConditionSetup()
            {
                GateID = setup.GateID ,
                IsSignaled = setup.IsSignaled ,
                ThicknessLimitType = Convert( setup.ThicknessLimitType ) ,
            };
        }

        /// <summary>
        /// A null limit type stays null instead of being forced to a default enum member. Otherwise
        /// the value is unwrapped and mapped through the non-nullable enum pair.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.Enums.ThicknessLimitType? Convert( ModelSetupHistory.V1_0R3.Setup.Enums.ThicknessLimitType? setup )
        {
            if( setup == null )
            {
                return null;
            }

            // The explicit cast cannot throw here because the null case has already returned. The
            // dictionary is typed on the non-nullable enums, so it needs the unwrapped value.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.ThicknessLimitType, ModelSetupHistory.V1_0R4.Setup.Enums.ThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary().Convert( ( ModelSetupHistory.V1_0R3.Setup.Enums.ThicknessLimitType ) setup );
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.BooleanOperator Convert( ModelSetupHistory.V1_0R3.Setup.Enums.BooleanOperator setup )
        {
            // Maps BooleanOperator, which decides how an alarm combines its conditions, between
            // the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.BooleanOperator, ModelSetupHistory.V1_0R4.Setup.Enums.BooleanOperator>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Converts digital inputs in source order; a null entry stays null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.DigitalInputSetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.DigitalInputSetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// ID and IsEnabled are copied, and InputCommand is mapped through its enum overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.DigitalInputSetup Convert( ModelSetupHistory.V1_0R3.Setup.DigitalInputSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.DigitalInputSetup()
            {
                ID = setup.ID ,
                InputCommand = Convert( setup.InputCommand ) ,
                IsEnabled = setup.IsEnabled ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Enums.DigitalInputCommand Convert( ModelSetupHistory.V1_0R3.Setup.Enums.DigitalInputCommand setup )
        {
            // Maps DigitalInputCommand between the two versions.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Enums.DigitalInputCommand, ModelSetupHistory.V1_0R4.Setup.Enums.DigitalInputCommand>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }

        /// <summary>
        /// Plate and Pipe are converted independently, so a result may carry either, both or
        /// neither, depending on which were non-null in the source.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.SpecimenSetup Convert( ModelSetupHistory.V1_0R3.Setup.SpecimenSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.SpecimenSetup()
            {
                Plate = Convert( setup.Plate ) ,
                Pipe = Convert( setup.Pipe ) ,
            };
        }

        /// <summary>
        /// Weld is the only property carried over; a null Weld gives a part with a null Weld.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.WeldedPartSetup Convert( ModelSetupHistory.V1_0R3.Setup.WeldedPartSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.WeldedPartSetup()
            {
                Weld = Convert( setup.Weld ) ,
            };
        }

        /// <summary>
        /// HasRoot and HasOffset are copied unchanged.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.WeldSetup Convert( ModelSetupHistory.V1_0R3.Setup.WeldSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.WeldSetup()
            {
                HasRoot = setup.HasRoot ,
                HasOffset = setup.HasOffset ,
            };
        }

        /// <summary>
        /// The conventional technology carries only the single-element connector, which is
        /// converted through the overload shared with the phased-array setup.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.ConventionalTechnologySetup Convert( ModelSetupHistory.V1_0R3.Setup.ConventionalTechnologySetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.ConventionalTechnologySetup()
            {
                SingleElementConnectorSetup = Convert( setup.SingleElementConnectorSetup ) ,
            };
        }

        /// <summary>
        /// Holds only the probe assembly list, passed to the list overload so that null and empty
        /// lists keep their distinction.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.SingleElementConnectorSetup Convert( ModelSetupHistory.V1_0R3.Setup.SingleElementConnectorSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = Convert( setup.ProbeAssembliesSetup ) ,
            };
        }

        /// <summary>
        /// Shared by the single-element and multi-element connector overloads. Both produce their
        /// own new lists in source order, with null entries kept as null.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R4.Setup.ProbeAssemblySetup> Convert( List<ModelSetupHistory.V1_0R3.Setup.ProbeAssemblySetup> setup )
        {
            if( setup == null )
            {
                return null;
            }

            return setup.Select( Convert ).ToList();
        }

        /// <summary>
        /// The connector identifier, the receiver and centering flags, and LegCount are copied
        /// unchanged; this type has no enum mapping.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.ProbeAssemblySetup Convert( ModelSetupHistory.V1_0R3.Setup.ProbeAssemblySetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.ProbeAssemblySetup()
            {
                ConnectorIdentifier = setup.ConnectorIdentifier ,
                ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver ,
                ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered ,
                LegCount = setup.LegCount ,
            };
        }

        /// <summary>
        /// The single-element connector reuses the same overload as the conventional technology;
        /// the multi-element connector has its own overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.PhasedArrayTechnologySetup Convert( ModelSetupHistory.V1_0R3.Setup.PhasedArrayTechnologySetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = Convert( setup.SingleElementConnectorSetup ) ,
                MultiElementConnectorSetup = Convert( setup.MultiElementConnectorSetup ) ,
            };
        }

        /// <summary>
        /// Like the single-element connector, it holds only a probe assembly list converted through
        /// the shared list overload.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.MultiElementConnectorSetup Convert( ModelSetupHistory.V1_0R3.Setup.MultiElementConnectorSetup setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = Convert( setup.ProbeAssembliesSetup ) ,
            };
        }

        /// <summary>
        /// Major, Minor and Build are copied unchanged. Type is the nested Version.BuildType enum
        /// and uses the overload below.
        /// </summary>
        public static ModelSetupHistory.V1_0R4.Setup.Version Convert( ModelSetupHistory.V1_0R3.Setup.Version setup )
        {
            if( setup == null )
            {
                return null;
            }

            return new ModelSetupHistory.V1_0R4.Setup.Version()
            {
                Major = setup.Major ,
                Minor = setup.Minor ,
                Type = Convert( setup.Type ) ,
                Build = setup.Build ,
            };
        }

        public static ModelSetupHistory.V1_0R4.Setup.Version.BuildType Convert( ModelSetupHistory.V1_0R3.Setup.Version.BuildType setup )
        {
            // Maps Version.BuildType between the two versions. A value with no counterpart is
            // handled by BidirectionalEnumDictionaryBuilder's dictionary, not by this class.
            return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R3.Setup.Version.BuildType, ModelSetupHistory.V1_0R4.Setup.Version.BuildType>().AutomaticFill().BuildBidirectionalDictionary().Convert( setup );
        }
    }
}
