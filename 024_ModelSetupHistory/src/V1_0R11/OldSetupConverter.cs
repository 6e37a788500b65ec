/*
 * Converts a V1_0R10 model setup tree into a V1_0R11 setup tree by building new objects level by
 * level. The root Convert walks each top-level section and calls the overload that matches each
 * member's compile-time type. Each class overload returns null for null input; otherwise it copies
 * plain members and recurses into nested objects, lists and enums. Most enum values go through a
 * BidirectionalEnumDictionaryBuilder that is created again on every call, while LayoutType is
 * matched by member name. The class keeps no fields, so its calls share no state and can run in
 * any order.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net;

using ModelSetupHistory.V1_0R10.Setup;

namespace ModelSetupHistory.V1_0R11
{
    /// <summary>
    /// Every overload is named Convert, and the C# compiler picks one from the argument's static
    /// type, so each nested member is routed by its declared type. A member that one of the object
    /// initializers below leaves out keeps whatever value the V1_0R11 constructor gives it. A
    /// property added to a V1_0R11 class therefore needs its own assignment in the matching
    /// overload.
    /// </summary>
    internal static class OldSetupConverter
    {
		/// <summary>
		/// Entry point for a whole setup. SaveFileName is assigned unchanged; every other member
		/// goes through its own overload, and a null section stays null in the result.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.ModelSetup Convert (ModelSetupHistory.V1_0R10.Setup.ModelSetup setup)
		{
			// Null input returns null instead of an empty V1_0R11 object. Every reference-type
			// overload below follows the same rule, so absent sections stay absent after
			// conversion.
			if (setup == null) return null;
					
			// Each call creates a new V1_0R11 root, so the result never holds the V1_0R10 objects
			// for any member that passes through a Convert overload.
			return new ModelSetupHistory.V1_0R11.Setup.ModelSetup () {
Cursors = Convert (setup.Cursors),
GeneralDisplay = Convert (setup.GeneralDisplay),
Ascan = Convert (setup.Ascan),
SoftwareInformation = Convert (setup.SoftwareInformation),
HardwareInformation = Convert (setup.HardwareInformation),
GroupSetups = Convert (setup.GroupSetups),
Alarms = Convert (setup.Alarms),
DigitalInputs = Convert (setup.DigitalInputs),
Specimen = Convert (setup.Specimen),
ConventionalTechnologySetup = Convert (setup.ConventionalTechnologySetup),
PhasedArrayTechnologySetup = Convert (setup.PhasedArrayTechnologySetup),
SaveFileName = setup.SaveFileName,
CreationVersion = Convert (setup.CreationVersion)
			};
		}
		
		/// <summary>
		/// Copies both display flags and maps MovingMode through the enum overload just below.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.CursorsSetup Convert (ModelSetupHistory.V1_0R10.Setup.CursorsSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.CursorsSetup () {
MovingMode = Convert (setup.MovingMode),
ShowCursor = setup.ShowCursor,
ShowCursorValues = setup.ShowCursorValues
			};
		}
		
		/// <summary>
		/// Enum mapping pattern shared by most enum overloads here: build a builder for the source
		/// and target enum pair, call AutomaticFill, build the dictionary with the flag false, then
		/// convert the single value. Nothing is cached, so the dictionary is rebuilt each time a
		/// value is converted, including once per element when lists are mapped.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.CursorMovingMode Convert (ModelSetupHistory.V1_0R10.Setup.Enums.CursorMovingMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.CursorMovingMode, ModelSetupHistory.V1_0R11.Setup.Enums.CursorMovingMode>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// CurrentLayout goes through the name-based LayoutType overload. LayoutGroupMode,
		/// LayoutScreenMode and Theme use the dictionary builder. The booleans, SaveDateTime, Notes
		/// and Header are assigned unchanged.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.GeneralDisplaySetup Convert (ModelSetupHistory.V1_0R10.Setup.GeneralDisplaySetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.GeneralDisplaySetup () {
PalettesSetup = Convert (setup.PalettesSetup),
CurrentLayout = Convert (setup.CurrentLayout),
LayoutGroupMode = Convert (setup.LayoutGroupMode),
LayoutScreenMode = Convert (setup.LayoutScreenMode),
ShowIndicationTable = setup.ShowIndicationTable,
Theme = Convert (setup.Theme),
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
		/// All five palette lists, including the two TFM lists, go through the PaletteSetup list
		/// overload below, so each one keeps its element count and order.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.PalettesSetup Convert (ModelSetupHistory.V1_0R10.Setup.PalettesSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.PalettesSetup () {
AmplitudePalettes = Convert (setup.AmplitudePalettes),
PositionPalettes = Convert (setup.PositionPalettes),
TofdPalettes = Convert (setup.TofdPalettes),
TFMZoneOfInfluencePalettes = Convert (setup.TFMZoneOfInfluencePalettes),
TFMAmplitudePalettes = Convert (setup.TFMAmplitudePalettes)
			};
		}
		
		/// <summary>
		/// Null list gives null. An empty list gives a new empty list. Each element is mapped in
		/// order through the single PaletteSetup overload, so a null element becomes a null element
		/// in the result.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.PaletteSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.PaletteSetup> setup)
		{
			if (setup == null) return null;

			// The Select projection is lazy; ToList runs it once and returns a new list, so adding
			// or removing items in the source list afterwards does not change the result.
			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// MainColors and SpecialColors are assigned as they are, without passing through any
		/// Convert overload.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.PaletteSetup Convert (ModelSetupHistory.V1_0R10.Setup.PaletteSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.PaletteSetup () {
MainColors = setup.MainColors,
SpecialColors = setup.SpecialColors
			};
		}
		
		/// <summary>
		/// Unlike the other enum overloads, this one matches by member name. The V1_0R10 value is
		/// formatted with ToString and parsed into the V1_0R11 enum; if that fails, the result is
		/// LayoutType.A.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.LayoutType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.LayoutType layoutTypeV10)
		{
			ModelSetupHistory.V1_0R11.Setup.Enums.LayoutType result;

			// The match depends on the name, not the number. A member whose name exists in both
			// enums maps correctly even if its numeric value differs. The TryParse call here is
			// case-sensitive. A V1_0R10 value with no defined name formats as digits, which
			// TryParse also accepts as a numeric value.
			if (Enum.TryParse (layoutTypeV10.ToString(), out result)) return result;

			//compatibility for types which were removed
			return ModelSetupHistory.V1_0R11.Setup.Enums.LayoutType.A;
		}
				
		/// <summary>
		/// Dictionary-based mapping for LayoutGroupMode, the same pattern as CursorMovingMode.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.LayoutGroupMode Convert (ModelSetupHistory.V1_0R10.Setup.Enums.LayoutGroupMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.LayoutGroupMode, ModelSetupHistory.V1_0R11.Setup.Enums.LayoutGroupMode>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for LayoutScreenMode.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.LayoutScreenMode Convert (ModelSetupHistory.V1_0R10.Setup.Enums.LayoutScreenMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.LayoutScreenMode, ModelSetupHistory.V1_0R11.Setup.Enums.LayoutScreenMode>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for ThemeType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.ThemeType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.ThemeType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.ThemeType, ModelSetupHistory.V1_0R11.Setup.Enums.ThemeType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Appearance and GridColor are converted through their enum overloads. The show flags and
		/// the two cell quantities are copied unchanged, with no range check.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.AscanSetup Convert (ModelSetupHistory.V1_0R10.Setup.AscanSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.AscanSetup () {
Appearance = Convert (setup.Appearance),
ShowReadings = setup.ShowReadings,
ShowEnvelope = setup.ShowEnvelope,
ShowSizingCurves = setup.ShowSizingCurves,
ShowTcgGainCurve = setup.ShowTcgGainCurve,
ShowReferenceAmplitude = setup.ShowReferenceAmplitude,
ShowGrid = setup.ShowGrid,
UltrasoundCellQuantity = setup.UltrasoundCellQuantity,
AmplitudeCellQuantity = setup.AmplitudeCellQuantity,
GridColor = Convert (setup.GridColor)
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for AscanAppearanceType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.AscanAppearanceType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.AscanAppearanceType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.AscanAppearanceType, ModelSetupHistory.V1_0R11.Setup.Enums.AscanAppearanceType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for AscanGridColorType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.AscanGridColorType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.AscanGridColorType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.AscanGridColorType, ModelSetupHistory.V1_0R11.Setup.Enums.AscanGridColorType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Only ApplicationId is converted. The name and the four version numbers are copied
		/// exactly.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.SoftwareInformationSetup Convert (ModelSetupHistory.V1_0R10.Setup.SoftwareInformationSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.SoftwareInformationSetup () {
ApplicationId = Convert (setup.ApplicationId),
ApplicationName = setup.ApplicationName,
MajorVersion = setup.MajorVersion,
MinorVersion = setup.MinorVersion,
RevisionVersion = setup.RevisionVersion,
BuildVersion = setup.BuildVersion
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for ApplicationType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.ApplicationType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.ApplicationType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.ApplicationType, ModelSetupHistory.V1_0R11.Setup.Enums.ApplicationType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// Both identifiers are enums and go through the dictionary-based overloads that follow.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.HardwareInformationSetup Convert (ModelSetupHistory.V1_0R10.Setup.HardwareInformationSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.HardwareInformationSetup () {
ModuleId = Convert (setup.ModuleId),
PlatformId = Convert (setup.PlatformId)
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for ModuleType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.ModuleType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.ModuleType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.ModuleType, ModelSetupHistory.V1_0R11.Setup.Enums.ModuleType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for PlatformType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.PlatformType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.PlatformType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.PlatformType, ModelSetupHistory.V1_0R11.Setup.Enums.PlatformType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// CurrentGroupID is copied unchanged and is not checked against the IDs in the converted
		/// list.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.GroupsSetup Convert (ModelSetupHistory.V1_0R10.Setup.GroupsSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.GroupsSetup () {
GroupSetupList = Convert (setup.GroupSetupList),
CurrentGroupID = setup.CurrentGroupID
			};
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of group setups through the overload
		/// below.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.GroupSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.GroupSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// ID, the names, CurrentGateID and CurrentContextID are copied unchanged. GatesByContext
		/// is assigned directly without conversion, which compiles only because the V1_0R11
		/// property accepts the V1_0R10 value's type. The enums, ReadingSetup, ThicknessSettings,
		/// the CScan source list and GroupPositions are converted by their overloads.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.GroupSetup Convert (ModelSetupHistory.V1_0R10.Setup.GroupSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.GroupSetup () {
ID = setup.ID,
UltrasoundCorrectionType = Convert (setup.UltrasoundCorrectionType),
UltrasoundUnitType = Convert (setup.UltrasoundUnitType),
UserName = setup.UserName,
AutoName = setup.AutoName,
TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
DataSource = Convert (setup.DataSource),
GatesByContext = setup.GatesByContext,
CurrentGateID = setup.CurrentGateID,
ReadingSetup = Convert (setup.ReadingSetup),
ThicknessSettings = Convert (setup.ThicknessSettings),
CScanSources = Convert (setup.CScanSources),
GroupPositions = Convert (setup.GroupPositions),
CurrentContextID = setup.CurrentContextID
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for UltrasoundCorrectionType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.UltrasoundCorrectionType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.UltrasoundCorrectionType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.UltrasoundCorrectionType, ModelSetupHistory.V1_0R11.Setup.Enums.UltrasoundCorrectionType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for UltrasoundUnitType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.UltrasoundUnitType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.UltrasoundUnitType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.UltrasoundUnitType, ModelSetupHistory.V1_0R11.Setup.Enums.UltrasoundUnitType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for DataSourceType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.DataSourceType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.DataSourceType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.DataSourceType, ModelSetupHistory.V1_0R11.Setup.Enums.DataSourceType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// Readings is a list of lists and goes through the nested overload below. ReadingListId is
		/// copied unchanged.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.ReadingSetup Convert (ModelSetupHistory.V1_0R10.Setup.ReadingSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.ReadingSetup () {
Readings = Convert (setup.Readings),
ReadingListId = setup.ReadingListId
			};
		}

        /// <summary>
        /// The outer Select resolves to the List&lt;ReadingType&gt; overload, which maps each enum
        /// through the single-value overload, so the nesting is kept. For example, an outer list
        /// holding one inner list of two readings and one empty inner list becomes two inner lists
        /// of 2 and 0 items. A null inner list stays null.
        /// </summary>
        public static List<List<ModelSetupHistory.V1_0R11.Setup.Enums.ReadingType>> Convert(List<List<ModelSetupHistory.V1_0R10.Setup.Enums.ReadingType>> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Maps one inner reading list. A null list gives null; otherwise each value goes through
        /// the dictionary-based ReadingType overload, in order.
        /// </summary>
        public static List<ModelSetupHistory.V1_0R11.Setup.Enums.ReadingType> Convert(List<ModelSetupHistory.V1_0R10.Setup.Enums.ReadingType> setup)
        {
            if (setup == null) return null;

            return setup.Select(Convert)
                        .ToList();
        }

        /// <summary>
        /// Dictionary-based mapping for ReadingType, rebuilt for every element converted by the
        /// list overloads above.
        /// </summary>
        public static ModelSetupHistory.V1_0R11.Setup.Enums.ReadingType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.ReadingType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.ReadingType, ModelSetupHistory.V1_0R11.Setup.Enums.ReadingType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Minimum and maximum are copied unchanged, and nothing here checks their order.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.ThicknessSettingsSetup Convert (ModelSetupHistory.V1_0R10.Setup.ThicknessSettingsSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.ThicknessSettingsSetup () {
MinimumThickness = setup.MinimumThickness,
MaximumThickness = setup.MaximumThickness
			};
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of CScan sources.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.CScanSourceSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.CScanSourceSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// The three kind flags are copied independently, so any combination passes through. Gate
		/// is nullable and uses the nullable GateID overload.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.CScanSourceSetup Convert (ModelSetupHistory.V1_0R10.Setup.CScanSourceSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.CScanSourceSetup () {
IsThickness = setup.IsThickness,
IsPosition = setup.IsPosition,
IsAmplitude = setup.IsAmplitude,
Gate = Convert (setup.Gate)
			};
		}

		/// <summary>
		/// A missing gate stays null. Otherwise the value is unwrapped and mapped with the same
		/// builder pattern as the other enums.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.GateID? Convert (ModelSetupHistory.V1_0R10.Setup.Enums.GateID? setup)
		{
			if (!setup.HasValue) return null;

			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.GateID, ModelSetupHistory.V1_0R11.Setup.Enums.GateID>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup.Value);
		}
		
		/// <summary>
		/// Wraps the position list conversion; a null Positions list stays null.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.GroupPositionSetup Convert (ModelSetupHistory.V1_0R10.Setup.GroupPositionSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.GroupPositionSetup () {
Positions = Convert (setup.Positions)
			};
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of position setups.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.PositionSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.PositionSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// The numeric Value is copied unchanged. Type and ReferenceAxisType are converted through
		/// their enum overloads.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.PositionSetup Convert (ModelSetupHistory.V1_0R10.Setup.PositionSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.PositionSetup () {
Value = setup.Value,
Type = Convert (setup.Type),
ReferenceAxisType = Convert (setup.ReferenceAxisType)
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for PositionType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.PositionType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.PositionType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.PositionType, ModelSetupHistory.V1_0R11.Setup.Enums.PositionType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
				
		/// <summary>
		/// Dictionary-based mapping for AxisType.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.AxisType Convert (ModelSetupHistory.V1_0R10.Setup.Enums.AxisType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.AxisType, ModelSetupHistory.V1_0R11.Setup.Enums.AxisType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of alarms.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.AlarmSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.AlarmSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// SelectedGroupIDs is assigned as it is rather than converted. CountToRaise, Delay and
		/// HoldTime are copied without any unit or range change. Only the condition list and
		/// Operator go through other overloads.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.AlarmSetup Convert (ModelSetupHistory.V1_0R10.Setup.AlarmSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.AlarmSetup () {
ID = setup.ID,
IsEnabled = setup.IsEnabled,
IsBuzzerEnabled = setup.IsBuzzerEnabled,
IsDigitalOutputEnabled = setup.IsDigitalOutputEnabled,
SelectedGroupIDs = setup.SelectedGroupIDs,
AlarmConditions = Convert (setup.AlarmConditions),
Operator = Convert (setup.Operator),
CountToRaise = setup.CountToRaise,
Delay = setup.Delay,
HoldTime = setup.HoldTime
			};
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of alarm conditions.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.AlarmConditionSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.AlarmConditionSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// GateID is assigned directly here, unlike CScanSourceSetup.Gate, so it does not pass
		/// through the nullable GateID overload. ThicknessLimitType is nullable and uses its own
		/// overload.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.AlarmConditionSetup Convert (ModelSetupHistory.V1_0R10.Setup.AlarmConditionSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.AlarmConditionSetup () {
GateID = setup.GateID,
IsSignaled = setup.IsSignaled,
ThicknessLimitType = Convert (setup.ThicknessLimitType)
			};
		}

		/// <summary>
		/// A null limit type stays null. Otherwise the value is unwrapped and mapped by the
		/// builder.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.ThicknessLimitType? Convert (ModelSetupHistory.V1_0R10.Setup.Enums.ThicknessLimitType? setup)
		{
			if (!setup.HasValue) return null;

			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.ThicknessLimitType, ModelSetupHistory.V1_0R11.Setup.Enums.ThicknessLimitType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup.Value);
		}
				
		/// <summary>
		/// Dictionary-based mapping for the operator that combines alarm conditions.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.BooleanOperator Convert (ModelSetupHistory.V1_0R10.Setup.Enums.BooleanOperator setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.BooleanOperator, ModelSetupHistory.V1_0R11.Setup.Enums.BooleanOperator>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of digital inputs.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.DigitalInputSetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.DigitalInputSetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// ID and IsEnabled are copied; InputCommand is converted through the enum overload below.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.DigitalInputSetup Convert (ModelSetupHistory.V1_0R10.Setup.DigitalInputSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.DigitalInputSetup () {
ID = setup.ID,
InputCommand = Convert (setup.InputCommand),
IsEnabled = setup.IsEnabled
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for DigitalInputCommand.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Enums.DigitalInputCommand Convert (ModelSetupHistory.V1_0R10.Setup.Enums.DigitalInputCommand setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Enums.DigitalInputCommand, ModelSetupHistory.V1_0R11.Setup.Enums.DigitalInputCommand>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
		
		/// <summary>
		/// Plate and Pipe both resolve to the WeldedPartSetup overload, the only one here that
		/// accepts them. Each result is therefore a WeldedPartSetup holding only its converted
		/// Weld.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.SpecimenSetup Convert (ModelSetupHistory.V1_0R10.Setup.SpecimenSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.SpecimenSetup () {
Plate = Convert (setup.Plate),
Pipe = Convert (setup.Pipe)
			};
		}
		
		/// <summary>
		/// Carries only the weld description across; a null Weld stays null.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.WeldedPartSetup Convert (ModelSetupHistory.V1_0R10.Setup.WeldedPartSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.WeldedPartSetup () {
Weld = Convert (setup.Weld)
			};
		}
		
		/// <summary>
		/// Copies the two weld shape flags unchanged.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.WeldSetup Convert (ModelSetupHistory.V1_0R10.Setup.WeldSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.WeldSetup () {
HasRoot = setup.HasRoot,
HasOffset = setup.HasOffset
			};
		}
		
		/// <summary>
		/// Holds only the single-element connector, converted by the overload below.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.ConventionalTechnologySetup Convert (ModelSetupHistory.V1_0R10.Setup.ConventionalTechnologySetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.ConventionalTechnologySetup () {
SingleElementConnectorSetup = Convert (setup.SingleElementConnectorSetup)
			};
		}
		
		/// <summary>
		/// The probe assemblies list goes through the ProbeAssemblySetup list overload, which this
		/// overload shares with the multi-element connector.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.SingleElementConnectorSetup Convert (ModelSetupHistory.V1_0R10.Setup.SingleElementConnectorSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.SingleElementConnectorSetup () {
ProbeAssembliesSetup = Convert (setup.ProbeAssembliesSetup)
			};
		}
		
		/// <summary>
		/// Null-preserving, order-preserving list mapping of probe assemblies, used by both
		/// connector kinds.
		/// </summary>
		public static List<ModelSetupHistory.V1_0R11.Setup.ProbeAssemblySetup> Convert (List<ModelSetupHistory.V1_0R10.Setup.ProbeAssemblySetup> setup)
		{
			if (setup == null) return null;

			return setup.Select (Convert)
     					.ToList ();
		}

		/// <summary>
		/// The connector identifier, both flags and LegCount are copied unchanged.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.ProbeAssemblySetup Convert (ModelSetupHistory.V1_0R10.Setup.ProbeAssemblySetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.ProbeAssemblySetup () {
ConnectorIdentifier = setup.ConnectorIdentifier,
ProbeAssemblyHasReceiver = setup.ProbeAssemblyHasReceiver,
ProbeAssemblyIsCentered = setup.ProbeAssemblyIsCentered,
LegCount = setup.LegCount
			};
		}
		
		/// <summary>
		/// Converts both connector kinds. Each can be null on its own, and a null connector stays
		/// null.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.PhasedArrayTechnologySetup Convert (ModelSetupHistory.V1_0R10.Setup.PhasedArrayTechnologySetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.PhasedArrayTechnologySetup () {
SingleElementConnectorSetup = Convert (setup.SingleElementConnectorSetup),
MultiElementConnectorSetup = Convert (setup.MultiElementConnectorSetup)
			};
		}
		
		/// <summary>
		/// Same shape as the single-element connector: only the probe assemblies list is converted.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.MultiElementConnectorSetup Convert (ModelSetupHistory.V1_0R10.Setup.MultiElementConnectorSetup setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.MultiElementConnectorSetup () {
ProbeAssembliesSetup = Convert (setup.ProbeAssembliesSetup)
			};
		}
		
		/// <summary>
		/// Major, Minor and Build are copied. Type is the nested BuildType enum and is mapped by
		/// the overload below.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Version Convert (ModelSetupHistory.V1_0R10.Setup.Version setup)
		{
			if (setup == null) return null;
					
			return new ModelSetupHistory.V1_0R11.Setup.Version () {
Major = setup.Major,
Minor = setup.Minor,
Type = Convert (setup.Type),
Build = setup.Build
			};
		}
				
		/// <summary>
		/// Dictionary-based mapping for the BuildType enum nested in Version, following the same
		/// builder sequence as the top-level enums.
		/// </summary>
		public static ModelSetupHistory.V1_0R11.Setup.Version.BuildType Convert (ModelSetupHistory.V1_0R10.Setup.Version.BuildType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<ModelSetupHistory.V1_0R10.Setup.Version.BuildType, ModelSetupHistory.V1_0R11.Setup.Version.BuildType>()
            		.AutomaticFill()
            		.BuildBidirectionalDictionary(false)
            		.Convert(setup);
		}
    }
}
