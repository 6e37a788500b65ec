/*
 * Rebuilds a complete model setup from the V1_0R8 object model as a new tree of V1_0R9 types. The
 * entry point that takes the whole model setup hands each part to another Convert overload, and C#
 * overload resolution on the argument's static type picks which one runs, so the tree is walked
 * top-down with one new object per old one. Every class and list overload turns null into null,
 * and lists keep their length and order. Plain values are assigned straight across; enums go
 * through a bidirectional enum dictionary built on each call, except LayoutType, which is parsed
 * from its string form. Nothing is stored between calls, so the overloads can run in any order.
 */
namespace ModelSetupHistory.V1_0R9
{
   using System.Collections.Generic;
   using System.Linq;

   using BaseUtil.Net;

   using ModelSetupHistory.V1_0R9.Setup;
   using ModelSetupHistory.V1_0R9.Setup.Enums;

   using V1R8 = V1_0R8.Setup;

   /// <summary>
   /// Has no fields. Each overload creates its own target object, so converting the same old setup
   /// twice gives two separate sets of the new objects built here. A new member type in either
   /// version needs its own overload here, or the assignment that uses it will not bind.
   /// </summary>
   internal static class OldSetupConverter
   {
      /// <summary>
      /// Each root part is converted on its own, and each child overload handles its own null. A
      /// missing part therefore stays null in the result and does not stop the others from
      /// converting.
      /// </summary>
      public static ModelSetup Convert(V1R8.ModelSetup setup)
      {
         // A null root yields null rather than an empty ModelSetup, so callers must check the
         // result before using it.
         if (setup == null)
         {
               return null;
         }

         // SaveFileName is the only root member assigned directly; the other twelve pass through a
         // Convert overload chosen by their old type.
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

      /// <summary>
      /// Only MovingMode needs a converter. All ten cursor positions and both show flags are
      /// assigned unchanged, so their values and units carry over exactly.
      /// </summary>
      public static CursorsSetup Convert(V1R8.CursorsSetup setup)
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
                   ShowCursorValues = setup.ShowCursorValues
                };
      }

      /// <summary>
      /// A new builder and dictionary are made on every call and nothing is cached. Converting many
      /// values therefore repeats the fill and build once per value, and every enum converter below
      /// follows the same pattern.
      /// </summary>
      public static CursorMovingMode Convert(V1R8.Enums.CursorMovingMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.CursorMovingMode, CursorMovingMode>().AutomaticFill()
                                                                                                        .BuildBidirectionalDictionary()
                                                                                                        .Convert(setup);
      }

      /// <summary>
      /// Five members go through converters: PalettesSetup, CurrentLayout, LayoutGroupMode,
      /// LayoutScreenMode and Theme. The other eight, including SaveDateTime, Notes and Header, are
      /// assigned as they are. CurrentLayout takes the string-parsing path, unlike the other enums
      /// in this method.
      /// </summary>
      public static GeneralDisplaySetup Convert(V1R8.GeneralDisplaySetup setup)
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

      /// <summary>
      /// Each of the five palette lists is converted separately. One null list stays null while the
      /// others are still converted.
      /// </summary>
      public static PalettesSetup Convert(V1R8.PalettesSetup setup)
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
                   TFMAmplitudePalettes = Convert(setup.TFMAmplitudePalettes)
                };
      }

      /// <summary>
      /// The method group Convert binds to the single-PaletteSetup overload, so a null entry
      /// becomes a null entry rather than being dropped. For example, [p1, null, p2] becomes [p1',
      /// null, p2'], still three items in the same order.
      /// </summary>
      public static List<PaletteSetup> Convert(List<V1R8.PaletteSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      public static PaletteSetup Convert(V1R8.PaletteSetup setup)
      {
         if (setup == null)
         {
               return null;
         }

         // The color members are assigned directly rather than converted, so the new palette takes
         // whatever objects the old one holds.
         return new PaletteSetup
                {
                   MainColors = setup.MainColors,
                   SpecialColors = setup.SpecialColors
                };
      }

      public static LayoutType Convert(V1R8.Enums.LayoutType setup)
      {
         // The old value's name from ToString is parsed into the new enum, and the bool result is
         // ignored. If no new member has that exact name (matching is case-sensitive by default),
         // type keeps the default that out gives it, which is the value zero. An old value with no
         // name prints as digits, and TryParse accepts a digit string, so, for example, an
         // undefined 7 comes through as the number 7.
         System.Enum.TryParse(setup.ToString(), out LayoutType type);
         return type;
      }

      public static LayoutGroupMode Convert(V1R8.Enums.LayoutGroupMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.LayoutGroupMode, LayoutGroupMode>().AutomaticFill()
                                                                                                     .BuildBidirectionalDictionary()
                                                                                                     .Convert(setup);
      }

      public static LayoutScreenMode Convert(V1R8.Enums.LayoutScreenMode setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.LayoutScreenMode, LayoutScreenMode>().AutomaticFill()
                                                                                                        .BuildBidirectionalDictionary()
                                                                                                        .Convert(setup);
      }

      public static ThemeType Convert(V1R8.Enums.ThemeType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.ThemeType, ThemeType>().AutomaticFill()
                                                                                         .BuildBidirectionalDictionary()
                                                                                         .Convert(setup);
      }

      /// <summary>
      /// Appearance and GridColor are converted as enums. The show flags and the two cell
      /// quantities are copied unchanged, with no range check on the quantities.
      /// </summary>
      public static AscanSetup Convert(V1R8.AscanSetup setup)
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
                   GridColor = Convert(setup.GridColor)
                };
      }

      public static AscanAppearanceType Convert(V1R8.Enums.AscanAppearanceType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.AscanAppearanceType, AscanAppearanceType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      public static AscanGridColorType Convert(V1R8.Enums.AscanGridColorType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.AscanGridColorType,
            AscanGridColorType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Only ApplicationId is an enum conversion. The name and all four version parts are copied
      /// as they are.
      /// </summary>
      public static SoftwareInformationSetup Convert(V1R8.SoftwareInformationSetup setup)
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
                   BuildVersion = setup.BuildVersion
                };
      }

      public static ApplicationType Convert(V1R8.Enums.ApplicationType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.ApplicationType, ApplicationType>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Both identifiers go through their own enum converters. The setup object itself is created
      /// only when the old one exists.
      /// </summary>
      public static HardwareInformationSetup Convert(V1R8.HardwareInformationSetup setup)
      {
         if (setup == null)
         {
               return null;
         }

         return new HardwareInformationSetup
                {
                   ModuleId = Convert(setup.ModuleId),
                   PlatformId = Convert(setup.PlatformId)
                };
      }

      public static ModuleType Convert(V1R8.Enums.ModuleType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.ModuleType, ModuleType>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      public static PlatformType Convert(V1R8.Enums.PlatformType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.PlatformType, PlatformType>()
                .AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// CurrentGroupID is copied without being checked against the list. It still points to the
      /// same group after conversion because each GroupSetup keeps its ID unchanged.
      /// </summary>
      public static GroupsSetup Convert(V1R8.GroupsSetup setup)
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

      public static List<GroupSetup> Convert(List<V1R8.GroupSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// ID, CurrentGateID and CurrentContextID are copied unchanged, so references made by ID from
      /// elsewhere in the tree stay valid. GatesByContext is assigned directly. Three enum members
      /// and four nested setups go through their own overloads.
      /// </summary>
      public static GroupSetup Convert(V1R8.GroupSetup setup)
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

      public static UltrasoundCorrectionType Convert(V1R8.Enums.UltrasoundCorrectionType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.UltrasoundCorrectionType, UltrasoundCorrectionType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      public static UltrasoundUnitType Convert(V1R8.Enums.UltrasoundUnitType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.UltrasoundUnitType, UltrasoundUnitType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      public static DataSourceType Convert(V1R8.Enums.DataSourceType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.DataSourceType, DataSourceType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// ReadingListId is copied as it is, and the reading table is converted by the nested-list
      /// overload below.
      /// </summary>
      public static ReadingSetup Convert(V1R8.ReadingSetup setup)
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
      /// Here Select binds to the List&lt;ReadingType&gt; overload, and that overload's Select
      /// binds to the single-enum overload. The table keeps its shape, so [[a, b], [c]] becomes two
      /// rows of two and one converted values, and a null row stays a null row.
      /// </summary>
      public static List<List<ReadingType>> Convert(List<List<V1R8.Enums.ReadingType>> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      public static List<ReadingType> Convert(List<V1R8.Enums.ReadingType> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// This runs once for each cell of the reading table. A table of three rows of four readings
      /// builds twelve separate dictionaries.
      /// </summary>
      public static ReadingType Convert(V1R8.Enums.ReadingType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.ReadingType, ReadingType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Both limits are copied as they are, with no check that the minimum does not exceed the
      /// maximum.
      /// </summary>
      public static ThicknessSettingsSetup Convert(V1R8.ThicknessSettingsSetup setup)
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

      public static List<CScanSourceSetup> Convert(List<V1R8.CScanSourceSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// The three source flags are copied unchanged. Gate goes through the nullable GateID
      /// overload, so an unset gate stays unset.
      /// </summary>
      public static CScanSourceSetup Convert(V1R8.CScanSourceSetup setup)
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
      /// Null stands for no gate and is passed through. Otherwise the value is unwrapped with
      /// .Value because the dictionary works on the non-nullable enum types.
      /// </summary>
      public static GateID? Convert(V1R8.Enums.GateID? setup)
      {
         if (setup == null)
         {
               return null;
         }

         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.GateID, GateID>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup.Value);
      }

      /// <summary>
      /// Positions are converted through the PositionSetup list overload, which keeps their order
      /// and count.
      /// </summary>
      public static GroupPositionSetup Convert(V1R8.GroupPositionSetup setup)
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

      public static List<PositionSetup> Convert(List<V1R8.PositionSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// Value is copied unchanged; only the position type and the reference axis are converted as
      /// enums.
      /// </summary>
      public static PositionSetup Convert(V1R8.PositionSetup setup)
      {
         if (setup == null)
         {
               return null;
         }

         return new PositionSetup
                {
                   Value = setup.Value,
                   Type = Convert(setup.Type),
                   ReferenceAxisType = Convert(setup.ReferenceAxisType)
                };
      }

      public static PositionType Convert(V1R8.Enums.PositionType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.PositionType, PositionType>().AutomaticFill()
                                                                                                .BuildBidirectionalDictionary()
                                                                                                .Convert(setup);
      }

      public static AxisType Convert(V1R8.Enums.AxisType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.AxisType, AxisType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Alarms keep their order, so any alarm picked out by list index still lines up after
      /// conversion.
      /// </summary>
      public static List<AlarmSetup> Convert(List<V1R8.AlarmSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// ID, SelectedGroupIDs, CountToRaise, Delay and HoldTime are assigned as they are, so group
      /// references and timing values carry over with no scaling. Only the condition list and the
      /// operator are converted.
      /// </summary>
      public static AlarmSetup Convert(V1R8.AlarmSetup setup)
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

      public static List<AlarmConditionSetup> Convert(List<V1R8.AlarmConditionSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// GateID is assigned directly here, unlike CScanSourceSetup.Gate, which goes through the
      /// nullable GateID converter. ThicknessLimitType goes through its nullable converter.
      /// </summary>
      public static AlarmConditionSetup Convert(V1R8.AlarmConditionSetup setup)
      {
         if (setup == null)
         {
               return null;
         }

         return new AlarmConditionSetup
                {
                   GateID = setup.GateID,
                   IsSignaled = setup.IsSignaled,
                   ThicknessLimitType = Convert(setup.ThicknessLimitType)
                };
      }

      /// <summary>
      /// Follows the same null-passing pattern as the nullable GateID overload: an unset limit
      /// stays null, and a set one is unwrapped before lookup.
      /// </summary>
      public static ThicknessLimitType? Convert(V1R8.Enums.ThicknessLimitType? setup)
      {
         if (setup == null)
         {
               return null;
         }

         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.ThicknessLimitType,
            ThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup.Value);
      }

      public static BooleanOperator Convert(V1R8.Enums.BooleanOperator setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.BooleanOperator, BooleanOperator>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Inputs keep their order and count, and a null entry stays in place as null.
      /// </summary>
      public static List<DigitalInputSetup> Convert(List<V1R8.DigitalInputSetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// ID and IsEnabled are copied; only the command goes through an enum converter.
      /// </summary>
      public static DigitalInputSetup Convert(V1R8.DigitalInputSetup setup)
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

      public static DigitalInputCommand Convert(V1R8.Enums.DigitalInputCommand setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Enums.DigitalInputCommand,
            DigitalInputCommand>().AutomaticFill().BuildBidirectionalDictionary().Convert(setup);
      }

      /// <summary>
      /// Plate and Pipe are converted independently, so a setup can end up with either, both or
      /// neither set, exactly as in the old one.
      /// </summary>
      public static SpecimenSetup Convert(V1R8.SpecimenSetup setup)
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

      public static WeldedPartSetup Convert(V1R8.WeldedPartSetup setup)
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

      /// <summary>
      /// Both weld flags are copied unchanged.
      /// </summary>
      public static WeldSetup Convert(V1R8.WeldSetup setup)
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

      /// <summary>
      /// The conventional technology holds only a single-element connector, which the same overload
      /// also converts for the phased-array technology.
      /// </summary>
      public static ConventionalTechnologySetup Convert(V1R8.ConventionalTechnologySetup setup)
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

      /// <summary>
      /// Its probe assemblies go through the list overload, so their order and count are kept.
      /// </summary>
      public static SingleElementConnectorSetup Convert(V1R8.SingleElementConnectorSetup setup)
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

      public static List<ProbeAssemblySetup> Convert(List<V1R8.ProbeAssemblySetup> setup)
      {
         if (setup == null)
         {
               return null;
         }

         return setup.Select(Convert).ToList();
      }

      /// <summary>
      /// All four fields, including ConnectorIdentifier and LegCount, are copied unchanged, with no
      /// range check on LegCount.
      /// </summary>
      public static ProbeAssemblySetup Convert(V1R8.ProbeAssemblySetup setup)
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
                   LegCount = setup.LegCount
                };
      }

      /// <summary>
      /// The single-element and multi-element connectors are converted separately. Either one can
      /// be null without affecting the other.
      /// </summary>
      public static PhasedArrayTechnologySetup Convert(V1R8.PhasedArrayTechnologySetup setup)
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

      /// <summary>
      /// Converted the same way as the single-element connector's probe assemblies, keeping their
      /// order and count.
      /// </summary>
      public static MultiElementConnectorSetup Convert(V1R8.MultiElementConnectorSetup setup)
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

      /// <summary>
      /// Major, Minor and Build are copied; only the nested build type is converted. A null
      /// version, as CreationVersion may be, stays null.
      /// </summary>
      public static Version Convert(V1R8.Version setup)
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

      /// <summary>
      /// Maps the nested BuildType enum with the same per-call dictionary pattern as the top-level
      /// enums.
      /// </summary>
      public static Version.BuildType Convert(V1R8.Version.BuildType setup)
      {
         return new BidirectionalEnumDictionaryBuilder<V1R8.Version.BuildType, Version.BuildType>().AutomaticFill()
                                                                                                   .BuildBidirectionalDictionary()
                                                                                                   .Convert(setup);
      }
   }
}
