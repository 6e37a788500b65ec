/*
 * Upgrades a setup object graph from the V1_0R4 model to the V1_0R5 model by walking it from the
 * top down. The root Convert builds each section by calling the overload whose parameter matches
 * that section's old type, and those overloads recurse down to leaf values. Most reference-type
 * overloads map null to null, and lists are rebuilt element by element, so an absent section stays
 * absent. Enum values are translated through a bidirectional dictionary built between the old and
 * new enum types. Group conversion also reads the old general display section, which supplies the
 * current group and context IDs, and every group gets a new set of zeroed cursor positions.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using ModelSetupHistory.V1_0R5.Setup;
using ModelSetupHistory.V1_0R5.Setup.Enums;
using Enums = ModelSetupHistory.V1_0R5.Setup.Enums;

namespace ModelSetupHistory.V1_0R5
{
   /// <summary>
   /// Stateless set of Convert overloads, one per old setup type, picked by the compiler from the
   /// static type of each argument. Adding a field to a V1_0R5 setup class means extending the
   /// matching overload here; otherwise the field keeps its default after conversion.
   /// </summary>
   internal static class OldSetupConverter
   {
      #region GLOBAL

      /// <summary>
      /// Entry point for a whole setup. A null root gives null, not an empty setup, so callers must
      /// handle a missing result.
      /// </summary>
      public static ModelSetup Convert(ModelSetupHistory.V1_0R4.Setup.ModelSetup setup)
      {
         if (setup == null)
            return null;

         // GroupSetups is the one section built from two old sections: the group list plus
         // GeneralDisplay, which supplies the current group and context IDs. SaveFileName is the
         // only root value assigned directly without going through a Convert overload.
         return new ModelSetup
         {
            Cursors = Convert(setup.Cursors),
            GeneralDisplay = Convert(setup.GeneralDisplay),
            Ascan = Convert(setup.Ascan),
            SoftwareInformation = Convert(setup.SoftwareInformation),
            HardwareInformation = Convert(setup.HardwareInformation),
            GroupSetups = Convert(setup.GroupSetups, setup.GeneralDisplay),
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
      /// Copies every cursor position and visibility flag one to one; only the moving mode needs an
      /// enum translation. These cursor values are not used to seed the per-group positions, which
      /// start at zero.
      /// </summary>
      public static CursorsSetup Convert(ModelSetupHistory.V1_0R4.Setup.CursorsSetup setup)
      {
         if (setup == null)
            return null;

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
      /// Same enum pattern as every other enum overload below: a builder fills a mapping between
      /// the old and new enum types, builds it into a bidirectional dictionary, and looks up the
      /// old value. The dictionary is built again on each call, so no mapping is shared between
      /// calls.
      /// </summary>
      public static Enums.CursorMovingMode Convert(ModelSetupHistory.V1_0R4.Setup.Enums.CursorMovingMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.CursorMovingMode, Enums.CursorMovingMode>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      #region DISPLAY

      /// <summary>
      /// CurrentGroupId and CurrentContextId from the old display section are not copied here. They
      /// are consumed by the group conversion, which moves them into GroupsSetup and into each
      /// GroupSetup.
      /// </summary>
      public static GeneralDisplaySetup Convert(ModelSetupHistory.V1_0R4.Setup.GeneralDisplaySetup setup)
      {
         if (setup == null)
            return null;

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
            Header = setup.Header
         };
      }

      #region PALETTES

      /// <summary>
      /// Each of the four palette families is a list converted by the list overload below, so a
      /// null family stays null.
      /// </summary>
      public static PalettesSetup Convert(ModelSetupHistory.V1_0R4.Setup.PalettesSetup setup)
      {
         if (setup == null)
            return null;

         return new PalettesSetup
         {
            AmplitudePalettes = Convert(setup.AmplitudePalettes),
            PositionPalettes = Convert(setup.PositionPalettes),
            TofdPalettes = Convert(setup.TofdPalettes),
            TFMZoneOfInfluencePalettes = Convert(setup.TFMZoneOfInfluencePalettes)
         };
      }

      /// <summary>
      /// Null list gives null; an empty list gives a new empty list; a null element gives a null
      /// entry at the same index, so element count and order are kept. Example: [p1, null] becomes
      /// [converted p1, null].
      /// </summary>
      public static List<PaletteSetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.PaletteSetup> setup)
      {
         if (setup == null)
            return null;

         // The method group Convert resolves to the single-palette overload, because the element
         // type is the old PaletteSetup.
         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Carries both colour collections across as they are, with no per-colour conversion.
      /// </summary>
      public static PaletteSetup Convert(ModelSetupHistory.V1_0R4.Setup.PaletteSetup setup)
      {
         if (setup == null)
            return null;

         return new PaletteSetup
         {
            MainColors = setup.MainColors,
            SpecialColors = setup.SpecialColors
         };
      }

      #endregion

      /// <summary>
      /// Layout enum translated through the same bidirectional dictionary pattern as the cursor
      /// moving mode.
      /// </summary>
      public static Enums.LayoutType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.LayoutType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.LayoutType, Enums.LayoutType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.LayoutGroupMode Convert(ModelSetupHistory.V1_0R4.Setup.Enums.LayoutGroupMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.LayoutGroupMode, Enums.LayoutGroupMode>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.LayoutScreenMode Convert(ModelSetupHistory.V1_0R4.Setup.Enums.LayoutScreenMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.LayoutScreenMode, Enums.LayoutScreenMode>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.ThemeType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.ThemeType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.ThemeType, Enums.ThemeType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #region ASCAN

      /// <summary>
      /// Appearance and grid colour are the only A-scan values that go through an enum translation;
      /// the display flags and the cell quantities are assigned directly.
      /// </summary>
      public static AscanSetup Convert(ModelSetupHistory.V1_0R4.Setup.AscanSetup setup)
      {
         if (setup == null)
            return null;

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

      public static Enums.AscanAppearanceType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.AscanAppearanceType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.AscanAppearanceType, Enums.AscanAppearanceType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.AscanGridColorType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.AscanGridColorType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.AscanGridColorType, Enums.AscanGridColorType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      #endregion

      #region VERSION

      /// <summary>
      /// Version numbers and the application name are copied; only the application identifier goes
      /// through an enum translation.
      /// </summary>
      public static SoftwareInformationSetup Convert(ModelSetupHistory.V1_0R4.Setup.SoftwareInformationSetup setup)
      {
         if (setup == null)
            return null;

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

      public static Enums.ApplicationType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.ApplicationType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.ApplicationType, Enums.ApplicationType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      /// <summary>
      /// Module and platform identifiers are both enums, each translated by its own overload below.
      /// </summary>
      public static HardwareInformationSetup Convert(ModelSetupHistory.V1_0R4.Setup.HardwareInformationSetup setup)
      {
         if (setup == null)
            return null;

         return new HardwareInformationSetup
         {
            ModuleId = Convert(setup.ModuleId),
            PlatformId = Convert(setup.PlatformId)
         };
      }

      public static Enums.ModuleType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.ModuleType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.ModuleType, Enums.ModuleType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.PlatformType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.PlatformType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.PlatformType, Enums.PlatformType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      #region GROUPS

      /// <summary>
      /// Unlike the other list overloads, this one has no null check: setup is enumerated and
      /// displaySetup is dereferenced, so both must be non-null. Example: three old groups with
      /// CurrentGroupId 2 give a GroupsSetup holding three converted groups in the same order, with
      /// CurrentGroupID 2.
      /// </summary>
      public static GroupsSetup Convert(List<ModelSetupHistory.V1_0R4.Setup.GroupSetup> setup, ModelSetupHistory.V1_0R4.Setup.GeneralDisplaySetup displaySetup)
      {
         // The list is filled with a loop rather than Select because each element also needs
         // displaySetup, which the one-argument method group form cannot pass.
         List<GroupSetup> list = new List<GroupSetup>();
         foreach (ModelSetupHistory.V1_0R4.Setup.GroupSetup groupSetup in setup)
         {
            // A null old group comes back as null and is still added, so positions in the list
            // match the old list.
            GroupSetup group = Convert(groupSetup, displaySetup);
            list.Add(group);
         }

         return new GroupsSetup
         {
            CurrentGroupID = displaySetup.CurrentGroupId,
            GroupSetupList = list
         };
      }

      /// <summary>
      /// Converts one group. displaySetup is only read when setup is non-null, for the context ID.
      /// </summary>
      public static GroupSetup Convert(ModelSetupHistory.V1_0R4.Setup.GroupSetup setup, ModelSetupHistory.V1_0R4.Setup.GeneralDisplaySetup displaySetup)
      {
         if (setup == null)
            return null;

         // GroupPositions is generated here, not copied, so every converted group starts with the
         // same zeroed position set. CurrentContextID is cast to int from the display section's
         // value, so all groups in one setup get the same context ID.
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
            ThicknessSettings = Convert(setup.ThicknessSettings),
            CScanSources = Convert(setup.CScanSources),
            GroupPositions = CreatePositionsForGroup(setup.ID),
            CurrentContextID = (int) displaySetup.CurrentContextId
         };
      }

      /// <summary>
      /// Correction and unit types each have their own enum overload in the same dictionary
      /// pattern.
      /// </summary>
      public static Enums.UltrasoundCorrectionType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundCorrectionType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundCorrectionType, Enums.UltrasoundCorrectionType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      public static Enums.UltrasoundUnitType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundUnitType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.UltrasoundUnitType, Enums.UltrasoundUnitType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      /// <summary>
      /// Data source enum for a group, translated the same way as the other group enums.
      /// </summary>
      public static Enums.DataSourceType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.DataSourceType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.DataSourceType, Enums.DataSourceType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      /// <summary>
      /// Readings is a list of lists, converted by the nested overload below; ReadingListId is
      /// copied.
      /// </summary>
      public static ReadingSetup Convert(ModelSetupHistory.V1_0R4.Setup.ReadingSetup setup)
      {
         if (setup == null)
            return null;

         return new ReadingSetup
         {
            Readings = Convert(setup.Readings),
            ReadingListId = setup.ReadingListId
         };
      }

      /// <summary>
      /// Outer level of the reading table. Select(Convert) resolves to the inner list overload, so
      /// a null inner list stays null at its index. Example: [[A, B], null, []] gives [[A', B'],
      /// null, []].
      /// </summary>
      public static List<List<Enums.ReadingType>> Convert(List<List<ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType>> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Inner level of the reading table. Select(Convert) resolves to the single ReadingType
      /// overload, so each enum value is translated in order.
      /// </summary>
      public static List<Enums.ReadingType> Convert(List<ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      public static Enums.ReadingType Convert(ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.ReadingType, Enums.ReadingType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      /// <summary>
      /// Thickness limits are copied as they are, with no range check between minimum and maximum.
      /// </summary>
      public static ThicknessSettingsSetup Convert(ModelSetupHistory.V1_0R4.Setup.ThicknessSettingsSetup setup)
      {
         if (setup == null)
            return null;

         return new ThicknessSettingsSetup
         {
            MinimumThickness = setup.MinimumThickness,
            MaximumThickness = setup.MaximumThickness
         };
      }

      #region C-SCAN

      /// <summary>
      /// C-scan source list; null handling and order follow the list overloads above.
      /// </summary>
      public static List<CScanSourceSetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.CScanSourceSetup> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// The three source flags are copied; the gate is optional and goes through the nullable
      /// GateID overload.
      /// </summary>
      public static CScanSourceSetup Convert(ModelSetupHistory.V1_0R4.Setup.CScanSourceSetup setup)
      {
         if (setup == null)
            return null;

         return new CScanSourceSetup
         {
            IsThickness = setup.IsThickness,
            IsPosition = setup.IsPosition,
            IsAmplitude = setup.IsAmplitude,
            Gate = Convert(setup.Gate)
         };
      }

      #endregion

      /// <summary>
      /// A missing gate stays null. Only a present value is looked up in the enum dictionary,
      /// because the dictionary works on the non-nullable enum type.
      /// </summary>
      public static GateID? Convert(ModelSetupHistory.V1_0R4.Setup.Enums.GateID? setup)
      {
         if (!setup.HasValue)
            return null;

         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.GateID, Enums.GateID>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup.Value);
      }

      #endregion

      #region ALARMS

      /// <summary>
      /// Alarm list; null list, empty list and null entries follow the same rules as the other list
      /// overloads.
      /// </summary>
      public static List<AlarmSetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.AlarmSetup> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Selected group IDs, count, delay and hold time are assigned directly. Conditions and the
      /// combining operator each go through their own overload.
      /// </summary>
      public static AlarmSetup Convert(ModelSetupHistory.V1_0R4.Setup.AlarmSetup setup)
      {
         if (setup == null)
            return null;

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

      /// <summary>
      /// Alarm condition list, converted entry by entry in order.
      /// </summary>
      public static List<AlarmConditionSetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.AlarmConditionSetup> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// GateID is assigned directly here, not through the nullable GateID overload, so the two
      /// models must share a compatible gate type for this property. The optional thickness limit
      /// type goes through its nullable overload.
      /// </summary>
      public static AlarmConditionSetup Convert(ModelSetupHistory.V1_0R4.Setup.AlarmConditionSetup setup)
      {
         if (setup == null)
            return null;

         return new AlarmConditionSetup
         {
            GateID = setup.GateID,
            IsSignaled = setup.IsSignaled,
            ThicknessLimitType = Convert(setup.ThicknessLimitType)
         };
      }

      /// <summary>
      /// Null stays null. Otherwise the underlying value is mapped like any non-nullable enum.
      /// </summary>
      public static ThicknessLimitType? Convert(ModelSetupHistory.V1_0R4.Setup.Enums.ThicknessLimitType? setup)
      {
         if (!setup.HasValue)
            return null;

         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.ThicknessLimitType, ThicknessLimitType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup.Value);
      }

      /// <summary>
      /// Operator used to combine an alarm's conditions, translated with the shared enum pattern.
      /// </summary>
      public static Enums.BooleanOperator Convert(ModelSetupHistory.V1_0R4.Setup.Enums.BooleanOperator setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.BooleanOperator, Enums.BooleanOperator>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      #region DIGITAL INPUTS

      /// <summary>
      /// Digital input list; same list rules as above.
      /// </summary>
      public static List<DigitalInputSetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.DigitalInputSetup> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Each input keeps its ID and enabled flag; the command enum is translated.
      /// </summary>
      public static DigitalInputSetup Convert(ModelSetupHistory.V1_0R4.Setup.DigitalInputSetup setup)
      {
         if (setup == null)
            return null;

         return new DigitalInputSetup
         {
            ID = setup.ID,
            InputCommand = Convert(setup.InputCommand),
            IsEnabled = setup.IsEnabled
         };
      }

      /// <summary>
      /// Digital input command enum, mapped by the shared dictionary pattern.
      /// </summary>
      public static Enums.DigitalInputCommand Convert(ModelSetupHistory.V1_0R4.Setup.Enums.DigitalInputCommand setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Enums.DigitalInputCommand, Enums.DigitalInputCommand>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      #region TECHNOLOGY

      #region SPECIMEN

      /// <summary>
      /// Plate and Pipe are each converted by the overload that matches their old type; a missing
      /// one stays null.
      /// </summary>
      public static SpecimenSetup Convert(ModelSetupHistory.V1_0R4.Setup.SpecimenSetup setup)
      {
         if (setup == null)
            return null;

         return new SpecimenSetup
         {
            Plate = Convert(setup.Plate),
            Pipe = Convert(setup.Pipe)
         };
      }

      /// <summary>
      /// Only the weld sub-section is carried into the new welded part.
      /// </summary>
      public static WeldedPartSetup Convert(ModelSetupHistory.V1_0R4.Setup.WeldedPartSetup setup)
      {
         if (setup == null)
            return null;

         return new WeldedPartSetup
         {
            Weld = Convert(setup.Weld),
         };
      }

      /// <summary>
      /// Copies the root and offset flags of the weld.
      /// </summary>
      public static WeldSetup Convert(ModelSetupHistory.V1_0R4.Setup.WeldSetup setup)
      {
         if (setup == null)
            return null;

         return new WeldSetup
         {
            HasRoot = setup.HasRoot,
            HasOffset = setup.HasOffset
         };
      }

      #endregion

      #region CONVENTIONAL

      /// <summary>
      /// Conventional setup has only a single-element connector, converted by the shared overload
      /// below.
      /// </summary>
      public static ConventionalTechnologySetup Convert(ModelSetupHistory.V1_0R4.Setup.ConventionalTechnologySetup setup)
      {
         if (setup == null)
            return null;

         return new ConventionalTechnologySetup
         {
            SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup)
         };
      }

      /// <summary>
      /// Also used by the phased array conversion, so a change here affects both technologies.
      /// </summary>
      public static SingleElementConnectorSetup Convert(ModelSetupHistory.V1_0R4.Setup.SingleElementConnectorSetup setup)
      {
         if (setup == null)
            return null;

         return new SingleElementConnectorSetup
         {
            ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
         };
      }

      /// <summary>
      /// Probe assembly list shared by single-element and multi-element connectors; null and order
      /// rules match the other lists.
      /// </summary>
      public static List<ProbeAssemblySetup> Convert(List<ModelSetupHistory.V1_0R4.Setup.ProbeAssemblySetup> setup)
      {
         if (setup == null)
            return null;

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Connector identifier, receiver and centering flags and leg count are copied directly.
      /// </summary>
      public static ProbeAssemblySetup Convert(ModelSetupHistory.V1_0R4.Setup.ProbeAssemblySetup setup)
      {
         if (setup == null)
            return null;

         return new ProbeAssemblySetup
         {
            ConnectorIdentifier = setup.ConnectorIdentifier,
            ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
            ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
            LegCount = setup.LegCount
         };
      }

      #endregion

      #region PHASED ARRAY

      /// <summary>
      /// Phased array carries both a single-element connector and a multi-element connector, each
      /// converted on its own and either of which may come back null.
      /// </summary>
      public static PhasedArrayTechnologySetup Convert(ModelSetupHistory.V1_0R4.Setup.PhasedArrayTechnologySetup setup)
      {
         if (setup == null)
            return null;

         return new PhasedArrayTechnologySetup
         {
            SingleElementConnectorSetup = Convert(setup.SingleElementConnectorSetup),
            MultiElementConnectorSetup = Convert(setup.MultiElementConnectorSetup)
         };
      }

      /// <summary>
      /// Reuses the probe assembly list overload, so multi-element assemblies convert exactly like
      /// single-element ones.
      /// </summary>
      public static MultiElementConnectorSetup Convert(ModelSetupHistory.V1_0R4.Setup.MultiElementConnectorSetup setup)
      {
         if (setup == null)
            return null;

         return new MultiElementConnectorSetup
         {
            ProbeAssembliesSetup = Convert(setup.ProbeAssembliesSetup)
         };
      }

      #endregion

      #endregion

      #region VERSION

      /// <summary>
      /// The creation version keeps its major, minor and build numbers; only its build type is an
      /// enum to translate.
      /// </summary>
      public static Setup.Version Convert(ModelSetupHistory.V1_0R4.Setup.Version setup)
      {
         if (setup == null)
            return null;

         return new Setup.Version
         {
            Major = setup.Major,
            Minor = setup.Minor,
            Type = Convert(setup.Type),
            Build = setup.Build
         };
      }

      /// <summary>
      /// BuildType is nested inside Version in both models, so it is named through Setup.Version
      /// rather than through the Enums alias.
      /// </summary>
      public static Setup.Version.BuildType Convert(ModelSetupHistory.V1_0R4.Setup.Version.BuildType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R4.Setup.Version.BuildType, Setup.Version.BuildType>()
            .AutomaticFill()
            .BuildBidirectionalDictionary(false)
            .Convert(setup);
      }

      #endregion

      /// <summary>
      /// Builds 12 positions in a fixed order: amplitude, ultrasound, index, scan and volumetric
      /// depth for Measure, the same five for Reference, then only index and scan for Data. Each
      /// has Value 0. Code that reads positions by index depends on this order, so new entries
      /// belong at the end.
      /// </summary>
      private static GroupPositionSetup CreatePositionsForGroup(uint groupID)
      {
         GroupPositionSetup positions = new GroupPositionSetup();

         // Measure positions come first, one for each of the five axes.
         CreateAmplitudePosition(positions, PositionType.Measure);
         CreateUltrasoundPosition(positions, PositionType.Measure);
         CreateIndexPosition(positions, PositionType.Measure);
         CreateScanPosition(positions, PositionType.Measure);
         CreateVolumetricDepthPosition(positions, PositionType.Measure);

         // Reference positions repeat the same five axes in the same order as the measure block.
         CreateAmplitudePosition(positions, PositionType.Reference);
         CreateUltrasoundPosition(positions, PositionType.Reference);
         CreateIndexPosition(positions, PositionType.Reference);
         CreateScanPosition(positions, PositionType.Reference);
         CreateVolumetricDepthPosition(positions, PositionType.Reference);

         // Data positions exist only for the index and scan axes, so there are 2 here instead of
         // 5.
         CreateIndexPosition(positions, PositionType.Data);
         CreateScanPosition(positions, PositionType.Data);

         return positions;
      }

      /// <summary>
      /// Appends one amplitude-axis position of the given type. Calling it adds an entry to the
      /// shared Positions list rather than replacing one, so calling it twice with the same type
      /// gives a duplicate.
      /// </summary>
      private static void CreateAmplitudePosition(GroupPositionSetup groupPositionSetup, PositionType type)
      {
         groupPositionSetup.Positions.Add(new PositionSetup
         {
            Value = 0,
            Type = type,
            ReferenceAxisType = AxisType.Amplitude
         });
      }

      /// <summary>
      /// Appends one ultrasound-axis position at 0 for the given type.
      /// </summary>
      private static void CreateUltrasoundPosition(GroupPositionSetup groupPositionSetup, PositionType type)
      {
         groupPositionSetup.Positions.Add(new PositionSetup
         {
            Value = 0,
            Type = type,
            ReferenceAxisType = AxisType.Ultrasound
         });
      }

      /// <summary>
      /// Appends one index-axis position at 0 for the given type; used for all three position
      /// types.
      /// </summary>
      private static void CreateIndexPosition(GroupPositionSetup groupPositionSetup, PositionType type)
      {
         groupPositionSetup.Positions.Add(new PositionSetup
         {
            Value = 0,
            Type = type,
            ReferenceAxisType = AxisType.Index
         });
      }

      /// <summary>
      /// Appends one scan-axis position at 0 for the given type; like the index axis, it is used
      /// for Measure, Reference and Data.
      /// </summary>
      private static void CreateScanPosition(GroupPositionSetup groupPositionSetup, PositionType type)
      {
         groupPositionSetup.Positions.Add(new PositionSetup
         {
            Value = 0,
            Type = type,
            ReferenceAxisType = AxisType.Scan
         });
      }

      /// <summary>
      /// Appends one volumetric-depth position at 0; it is created only for Measure and Reference,
      /// never for Data.
      /// </summary>
      private static void CreateVolumetricDepthPosition(GroupPositionSetup groupPositionSetup, PositionType type)
      {
         groupPositionSetup.Positions.Add(new PositionSetup
         {
            Value = 0,
            Type = type,
            ReferenceAxisType = AxisType.VolumetricDepth
         });
      }
   }
}
