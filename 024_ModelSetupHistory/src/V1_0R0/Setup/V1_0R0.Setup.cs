/*
 * Holds the versioned setup model as plain public fields, with ModelSetup as the root that owns
 * cursor, display, A-scan, software, hardware, group, alarm, digital-input, specimen and
 * technology parts. Each part class compares itself field by field in Equals and deep-copies
 * itself in Clone, and the root's Equals and Clone call down into those of its parts.
 * ModelSetup.Clone builds the copy, then checks it with Equals and throws if the two differ.
 * Floating-point cursor positions and PercentageMode are compared within
 * ModelSetup.DoublePrecision; other doubles are compared exactly. Lists are compared in order
 * unless a class says otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R0.Setup
{
	/// <summary>
	/// An alarm condition made of three nullable values. Equals treats two nulls in the same field
	/// as a match and a null against any value as a mismatch.
	/// </summary>
	public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
	{
		#region Public members

		public uint? GateID;
		public bool? IsSignaled;
		public Enums.ThicknessLimitType? ThicknessLimitType;

		#region IEquatable implementation

		public bool Equals(AlarmConditionSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return GateID == other.GateID
			       && IsSignaled == other.IsSignaled
			       && ThicknessLimitType == other.ThicknessLimitType;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact-type check makes an instance of a derived class unequal to a base
			// instance, even when all three fields match.
			if (obj.GetType() != GetType()) return false;

			return Equals((AlarmConditionSetup)obj);
		}

		public override int GetHashCode()
		{
			// Unchecked arithmetic lets the multiply by 397 wrap around instead of throwing. The
			// hash of a null Nullable is 0, so a condition with all fields null hashes to 0.
			unchecked
			{
				var hashCode = GateID.GetHashCode();
				hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
				hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();

				return hashCode;
			}
		}

		#endregion IEquatable implementation

		public AlarmConditionSetup Clone()
		{
			return new AlarmConditionSetup
			{
				GateID = this.GateID,
				IsSignaled = this.IsSignaled,
				ThicknessLimitType = this.ThicknessLimitType
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// One alarm with its on/off switches, target group IDs, the conditions combined by Operator, a
	/// raise count and two timing values. Equals, GetHashCode and Clone all read both lists
	/// directly.
	/// </summary>
	public class AlarmSetup : IEquatable<AlarmSetup>
	{
		#region Public members

		public uint ID;
		public bool IsEnabled;
		public bool IsBuzzerEnabled;
		public bool IsDigitalOutputEnabled;
		public List<uint> SelectedGroupIDs;
		public List<AlarmConditionSetup> AlarmConditions;
		public Enums.BooleanOperator Operator;
		public int CountToRaise;
		public double Delay;
		public double HoldTime;

		#region IEquatable implementation

		public bool Equals(AlarmSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Group IDs go through IsContentEqual, while conditions go through SequenceEqual, so
			// condition order matters and each pair is matched by AlarmConditionSetup.Equals.
			// Delay and HoldTime use exact double equality with no tolerance. A null
			// AlarmConditions list on either side makes SequenceEqual throw ArgumentNullException.
			return ID == other.ID
			       && IsEnabled == other.IsEnabled
			       && IsBuzzerEnabled == other.IsBuzzerEnabled
			       && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
			       && SelectedGroupIDs.IsContentEqual(other.SelectedGroupIDs)
			       && AlarmConditions.SequenceEqual(other.AlarmConditions)
			       && Operator == other.Operator
			       && CountToRaise == other.CountToRaise
			       && Delay.Equals(other.Delay)
			       && HoldTime.Equals(other.HoldTime);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;

			return Equals((AlarmSetup)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = (int)ID;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
				// Distinct followed by XOR ignores order and duplicates. For example, IDs {3, 5},
				// {5, 3} and {3, 5, 5} all fold to the same value, while a null list contributes
				// 0.
				hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
				// Only the number of conditions goes into the hash, so alarms whose conditions
				// differ but whose counts match share this term.
				hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
				hashCode = (hashCode * 397) ^ (int)Operator;
				hashCode = (hashCode * 397) ^ CountToRaise;
				hashCode = (hashCode * 397) ^ Delay.GetHashCode();
				hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();

				return hashCode;
			}
		}

		#endregion IEquatable implementation

		/// <summary>
		/// Each condition is cloned and the group IDs are copied into a new list, so changes to the
		/// copy do not reach the original. Either list being null makes Select throw
		/// ArgumentNullException.
		/// </summary>
		public AlarmSetup Clone()
		{
			return new AlarmSetup
			{
				ID = this.ID,
				AlarmConditions = this.AlarmConditions.Select(item => item.Clone()).ToList(),
				CountToRaise = this.CountToRaise,
				Delay = this.Delay,
				HoldTime = this.HoldTime,
				IsBuzzerEnabled = this.IsBuzzerEnabled,
				IsDigitalOutputEnabled = this.IsDigitalOutputEnabled,
				IsEnabled = this.IsEnabled,
				Operator = this.Operator,
				SelectedGroupIDs = new List<uint>(this.SelectedGroupIDs.Select(item => item)),
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// A-scan display options: an appearance, seven visibility flags, two cell counts and a grid
	/// colour. Every field is a value type, so Clone copies all of it directly.
	/// </summary>
	public class AscanSetup : IEquatable<AscanSetup>
	{
		#region Public members

		public Enums.AscanAppearanceType Appearance;
		public bool ShowReadings;
		public bool ShowEnvelope;
		public bool ShowSizingCurves;
		public bool ShowTcgGainCurve;
		public bool ShowReferenceAmplitude;
		public bool ShowGrid;
		public int UltrasoundCellQuantity;
		public int AmplitudeCellQuantity;
		public Enums.AscanGridColorType GridColor;

		#region IEquatable implementation

		public bool Equals(AscanSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Appearance == other.Appearance
			       && ShowReadings == other.ShowReadings
			       && ShowEnvelope == other.ShowEnvelope
			       && ShowSizingCurves == other.ShowSizingCurves
			       && ShowTcgGainCurve == other.ShowTcgGainCurve
			       && ShowReferenceAmplitude == other.ShowReferenceAmplitude
			       && ShowGrid == other.ShowGrid
			       && UltrasoundCellQuantity == other.UltrasoundCellQuantity
			       && AmplitudeCellQuantity == other.AmplitudeCellQuantity
			       && GridColor == other.GridColor;
		}

		/// <summary>
		/// Unlike the GetType check used in AlarmConditionSetup, the 'as' cast lets an instance of
		/// a derived class compare equal on these fields alone.
		/// </summary>
		public override bool Equals(object other)
		{
			return Equals(other as AscanSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Starts at 17 and, for each field in order, multiplies by 23 and adds the field's
				// hash. Swapping two flags therefore changes the result, and overflow wraps inside
				// the unchecked block.
				int hash = 17;
				hash = hash * 23 + Appearance.GetHashCode();
				hash = hash * 23 + ShowReadings.GetHashCode();
				hash = hash * 23 + ShowEnvelope.GetHashCode();
				hash = hash * 23 + ShowSizingCurves.GetHashCode();
				hash = hash * 23 + ShowTcgGainCurve.GetHashCode();
				hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
				hash = hash * 23 + ShowGrid.GetHashCode();
				hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
				hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
				hash = hash * 23 + GridColor.GetHashCode();
				return hash;
			}
		}

		#endregion IEquatable implementation

		public AscanSetup Clone()
		{
			return new AscanSetup
			{
				Appearance = this.Appearance,
				ShowReadings = this.ShowReadings,
				ShowEnvelope = this.ShowEnvelope,
				ShowSizingCurves = this.ShowSizingCurves,
				ShowTcgGainCurve = this.ShowTcgGainCurve,
				ShowReferenceAmplitude = this.ShowReferenceAmplitude,
				ShowGrid = this.ShowGrid,
				UltrasoundCellQuantity = this.UltrasoundCellQuantity,
				AmplitudeCellQuantity = this.AmplitudeCellQuantity,
				GridColor = this.GridColor,

			};
		}

		#endregion Public members
	}

	/// <summary>
	/// Wraps one SingleElementConnectorSetup. It has a typed Equals overload but does not declare
	/// IEquatable, so generic collections reach it through Equals(object).
	/// </summary>
	public class ConventionalTechnologySetup
	{
		#region Public members

		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

		#region Equals, Clone and GetHashCode methods

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The static object.Equals returns true when both connectors are null. Otherwise it
			// calls the connector's own Equals(object).
			return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalTechnologySetup);
		}

		public override int GetHashCode()
		{
			return SingleElementConnectorSetup?.GetHashCode() ?? 0;
		}

		#region Public members

		/// <summary>
		/// A null SingleElementConnectorSetup makes this throw NullReferenceException. Equals and
		/// GetHashCode accept null there.
		/// </summary>
		public ConventionalTechnologySetup Clone()
		{
			return new ConventionalTechnologySetup
			{
				SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone()
			};
		}

		#endregion Public members

		#endregion Equals, Clone and GetHashCode methods

		#endregion Public members
	}

	/// <summary>
	/// Cursor state: a moving mode, ten positions along the amplitude, ultrasound, index and scan
	/// axes, and two visibility flags.
	/// </summary>
	public class CursorsSetup : IEquatable<CursorsSetup>
	{
		#region Public members

		public Enums.CursorMovingMode MovingMode;
		public double AmplitudeMeasureCursorPosition;
		public double AmplitudeReferenceCursorPosition;
		public double UltrasoundReferenceCursorPosition;
		public double UltrasoundMeasureCursorPosition;
		public double IndexReferenceCursorPosition;
		public double IndexMeasureCursorPosition;
		public double ScanReferenceCursorPosition;
		public double ScanMeasureCursorPosition;
		public double ScanDataCursorPosition;
		public double IndexDataCursorPosition;
		public bool ShowCursor;
		public bool ShowCursorValues;

		#region IEquatable implementation

		public bool Equals(CursorsSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Positions are matched by AreApproximatelyEqual with ModelSetup.DoublePrecision as
			// the tolerance. Only the mode and the two flags need exact matches.
			return MovingMode == other.MovingMode
			       && AmplitudeMeasureCursorPosition.AreApproximatelyEqual(other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision)
			       && AmplitudeReferenceCursorPosition.AreApproximatelyEqual(other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision)
			       && UltrasoundReferenceCursorPosition.AreApproximatelyEqual(other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision)
			       && UltrasoundMeasureCursorPosition.AreApproximatelyEqual(other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision)
			       && IndexReferenceCursorPosition.AreApproximatelyEqual(other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision)
			       && IndexMeasureCursorPosition.AreApproximatelyEqual(other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision)
			       && ScanReferenceCursorPosition.AreApproximatelyEqual(other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision)
			       && ScanMeasureCursorPosition.AreApproximatelyEqual(other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision)
			       && ScanDataCursorPosition.AreApproximatelyEqual(other.ScanDataCursorPosition, ModelSetup.DoublePrecision)
			       && IndexDataCursorPosition.AreApproximatelyEqual(other.IndexDataCursorPosition, ModelSetup.DoublePrecision)
			       && ShowCursor == other.ShowCursor
			       && ShowCursorValues == other.ShowCursorValues;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CursorsSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Only fields compared exactly feed the hash. Two cursors whose positions differ
				// within the tolerance, and so compare equal, still get the same hash.
				int hash = 17;
				hash = hash * 23 + MovingMode.GetHashCode();
				hash = hash * 23 + ShowCursor.GetHashCode();
				hash = hash * 23 + ShowCursorValues.GetHashCode();
				return hash;
			}
		}

		#endregion IEquatable implementation

		public CursorsSetup Clone()
		{
			return new CursorsSetup
			{
				MovingMode = this.MovingMode,
				AmplitudeMeasureCursorPosition = this.AmplitudeMeasureCursorPosition,
				AmplitudeReferenceCursorPosition = this.AmplitudeReferenceCursorPosition,
				UltrasoundReferenceCursorPosition = this.UltrasoundReferenceCursorPosition,
				UltrasoundMeasureCursorPosition = this.UltrasoundMeasureCursorPosition,
				IndexReferenceCursorPosition = this.IndexReferenceCursorPosition,
				IndexMeasureCursorPosition = this.IndexMeasureCursorPosition,
				ScanReferenceCursorPosition = this.ScanReferenceCursorPosition,
				ScanMeasureCursorPosition = this.ScanMeasureCursorPosition,
				ScanDataCursorPosition = this.ScanDataCursorPosition,
				IndexDataCursorPosition = this.IndexDataCursorPosition,
				ShowCursor = this.ShowCursor,
				ShowCursorValues = this.ShowCursorValues,

			};
		}

		#endregion Public members
	}

	/// <summary>
	/// Touchscreen switch and brightness, both value types compared exactly.
	/// </summary>
	public class DeviceSetup : IEquatable<DeviceSetup>
	{
		#region Public members

		public bool EnableTouchscreen;
		public int Brightness;

		#region IEquatable implementation

		public bool Equals(DeviceSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return EnableTouchscreen == other.EnableTouchscreen
			       && Brightness == other.Brightness;
		}

		public override bool Equals(object other)
		{
			return Equals(other as DeviceSetup);
		}

		public override int GetHashCode()
		{
			// A bool hashes to 1 or 0, so the product cannot overflow. For example, true with
			// brightness 50 gives 397 ^ 50 = 447.
			return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
		}

		#endregion IEquatable implementation

		public DeviceSetup Clone()
		{
			return new DeviceSetup
			{
				EnableTouchscreen = this.EnableTouchscreen,
				Brightness = this.Brightness
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// One digital input: its ID, the command it triggers, and whether it is enabled.
	/// </summary>
	public class DigitalInputSetup : IEquatable<DigitalInputSetup>
	{
		#region Public members

		public uint ID;
		public Enums.DigitalInputCommand InputCommand;
		public bool IsEnabled;

		#region IEquatable implementation

		public bool Equals(DigitalInputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ID == other.ID
			       && InputCommand == other.InputCommand
			       && IsEnabled == other.IsEnabled;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;

			return Equals((DigitalInputSetup)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// In the unchecked context, a uint above int.MaxValue wraps to a negative int. For
				// example, 4294967295 becomes -1.
				var hashCode = (int)ID;
				hashCode = (hashCode * 397) ^ (int)InputCommand;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				return hashCode;
			}
		}

		#endregion IEquatable implementation

		public DigitalInputSetup Clone()
		{
			return new DigitalInputSetup
			{
				ID = this.ID,
				InputCommand = this.InputCommand,
				IsEnabled = this.IsEnabled,
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// Screen-wide display state: the current group, context and layout, unit system, theme, flags,
	/// palettes, a save time and two free-text strings.
	/// </summary>
	public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
	{
		#region Public members

		public uint CurrentGroupId;
		public uint CurrentContextId;
		public Enums.LayoutType CurrentLayout;
		public Enums.LayoutGroupMode LayoutGroupMode;
		public Enums.LayoutScreenMode LayoutScreenMode;
		public bool ShowIndicationTable;
		public Enums.UnitSystem UnitSystem;
		public Enums.ThemeType Theme;
		public bool ShowHelpInWizard;
		public double PercentageMode;
		public bool ShowWeld;
		public bool ShowLegs;
		public PalettesSetup PalettesSetup = new PalettesSetup();
		public DateTime SaveDateTime;
		public string Notes;
		public string Header;

		#region IEquatable implementation

		public bool Equals(GeneralDisplaySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// PercentageMode is matched within DoublePrecision. SaveDateTime uses DateTime ==,
			// which compares ticks only, and the strings use ordinal ==, so two nulls match. A
			// null PalettesSetup on this side throws NullReferenceException.
			return CurrentGroupId == other.CurrentGroupId
			       && CurrentContextId == other.CurrentContextId
			       && CurrentLayout == other.CurrentLayout
			       && LayoutGroupMode == other.LayoutGroupMode
			       && LayoutScreenMode == other.LayoutScreenMode
			       && ShowIndicationTable == other.ShowIndicationTable
			       && UnitSystem == other.UnitSystem
			       && Theme == other.Theme
			       && ShowHelpInWizard == other.ShowHelpInWizard
			       && PercentageMode.AreApproximatelyEqual(other.PercentageMode, ModelSetup.DoublePrecision)
			       && ShowWeld == other.ShowWeld
			       && ShowLegs == other.ShowLegs
			       && SaveDateTime == other.SaveDateTime
			       && Notes == other.Notes
			       && Header == other.Header
					&& PalettesSetup.Equals(other.PalettesSetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as GeneralDisplaySetup);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion IEquatable implementation

		/// <summary>
		/// Strings and value fields are copied as they are, while PalettesSetup is deep-copied
		/// through its own Clone and must not be null.
		/// </summary>
		public GeneralDisplaySetup Clone()
		{
			return new GeneralDisplaySetup
			{
				CurrentGroupId = CurrentGroupId,
				CurrentContextId = CurrentContextId,
				CurrentLayout = CurrentLayout,
				LayoutGroupMode = LayoutGroupMode,
				LayoutScreenMode = LayoutScreenMode,
				ShowIndicationTable = ShowIndicationTable,
				UnitSystem = UnitSystem,
				Theme = Theme,
				ShowHelpInWizard = ShowHelpInWizard,
				PercentageMode = PercentageMode,
				ShowWeld = ShowWeld,
				ShowLegs = ShowLegs,
				SaveDateTime = SaveDateTime,
				Notes = Notes,
				Header = Header,
				PalettesSetup = this.PalettesSetup.Clone()
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// Settings for one group: identifiers, correction and unit types, two names, context flags,
	/// the current gate, and optional reading and thickness parts.
	/// </summary>
	public class GroupSetup : IEquatable<GroupSetup>
	{
		#region Public members

		public uint ID;
		public Enums.UltrasoundCorrectionType UltrasoundCorrectionType;
		public Enums.UltrasoundUnitType UltrasoundUnitType;
		public string UserName;
		public string AutoName;
		public bool TimeCorrectedGainIsModificationByContext;
		public Enums.DataSourceType DataSource;
		public bool EnableReferenceDb;
		public bool GatesByContext;
		public uint CurrentGateID;
		
		public ReadingSetup ReadingSetup;

		public ThicknessSettingsSetup ThicknessSettings;

		#region IEquatable implementation

		public bool Equals(GroupSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// ReadingSetup and ThicknessSettings go through the static Equals, so two nulls match.
			// Both have no initializer.
			return ID == other.ID
					&& UltrasoundCorrectionType == other.UltrasoundCorrectionType
					&& UltrasoundUnitType == other.UltrasoundUnitType
					&& UserName == other.UserName
					&& AutoName == other.AutoName
					&& TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
					&& DataSource == other.DataSource
					&& EnableReferenceDb == other.EnableReferenceDb
					&& GatesByContext == other.GatesByContext
					&& CurrentGateID == other.CurrentGateID
					&& Equals(ReadingSetup, other.ReadingSetup)
					&& Equals(ThicknessSettings, other.ThicknessSettings);
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupSetup);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion IEquatable implementation

		/// <summary>
		/// The null-conditional calls let a group with no reading or thickness part clone to a
		/// group with those parts still null.
		/// </summary>
		public GroupSetup Clone()
		{
			return new GroupSetup
			{
				ID = this.ID,
				UltrasoundCorrectionType = this.UltrasoundCorrectionType,
				UltrasoundUnitType = this.UltrasoundUnitType,
				UserName = this.UserName,
				AutoName = this.AutoName,
				TimeCorrectedGainIsModificationByContext = this.TimeCorrectedGainIsModificationByContext,
				DataSource = this.DataSource,
				EnableReferenceDb = this.EnableReferenceDb,
				GatesByContext = this.GatesByContext,
				CurrentGateID = this.CurrentGateID,
				ReadingSetup = this.ReadingSetup?.Clone(),
				ThicknessSettings = this.ThicknessSettings?.Clone()
			};
		}

		#endregion Public members
	}

	/// <summary>
	/// Module and platform identifiers, both enums.
	/// </summary>
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		#region Public members

		public Enums.ModuleType ModuleId;
		public Enums.PlatformType PlatformId;

		#region Equals, Clone and GetHashCode methods

		public bool Equals(HardwareInformationSetup other)
		{
			if (other == null) return false;

			// Skips the reference shortcut the other classes take. Comparing two enums costs the
			// same either way.
			return this.ModuleId == other.ModuleId && this.PlatformId == other.PlatformId;
		}

		public override bool Equals(object other)
		{
			return Equals(other as HardwareInformationSetup);
		}

		public override int GetHashCode()
		{
			// Combines both enum hashes with the multiply-by-397 XOR pattern. Unchecked allows the
			// product to wrap.
			return unchecked((this.ModuleId.GetHashCode() * 397) ^ this.PlatformId.GetHashCode());
		}

		#region Public members

		public HardwareInformationSetup Clone()
		{
			return new HardwareInformationSetup()
			{
				ModuleId = this.ModuleId,
				PlatformId = this.PlatformId
			};
		}

		#endregion Public members

		#endregion Equals, Clone and GetHashCode methods

		#endregion Public members
	}

	/// <summary>
	/// Holds layout dispositions and group scan configurations as two lists, either of which may be
	/// null.
	/// </summary>
	public class LayoutSetup : IEquatable<LayoutSetup>
	{
		#region Public members

		public List<Layout.LayoutDisposition> Layout;

		public List<Layout.GroupScansConfiguration> GroupScanConfigurations;

		#region Equals, Clone and GetHashCode methods

		public bool Equals(LayoutSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ListEquals(this.Layout, other.Layout) && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
		}

		/// <summary>
		/// Two lists that are both null, or the same list, are equal. One null list is unequal to a
		/// non-null one. Otherwise elements are compared in order with their default equality.
		/// </summary>
		private static bool ListEquals<T>(List<T> first, List<T> second)
		{
			if (ReferenceEquals(first, second)) return true;
			if (first == null || second == null) return false;
			return first.SequenceEqual(second);
		}

		public override bool Equals(object other)
		{
			return Equals(other as LayoutSetup);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion Equals, Clone and GetHashCode methods

		#endregion Public members
	}

	/// <summary>
	/// Root of the setup. Its public fields are what XmlSerializer writes and reads under the
	/// XmlRoot element.
	/// </summary>
	[XmlRoot]
	public class ModelSetup : IEquatable<ModelSetup>
	{
		#region Internal constants

		/// <summary>
		/// The version a new ModelSetup is stamped with through the Version field initializer
		/// below.
		/// </summary>
		internal static readonly Version CurrentVersion = new Version
		{
			Major = 1,
			Minor = 0,
			Type = Version.BuildType.R,
			Build = 0
		};

		#endregion Internal constants

		#region Public members

		/// <summary>
		/// Tolerance for the approximate double comparisons in CursorsSetup and
		/// GeneralDisplaySetup.
		/// </summary>
		public readonly static double DoublePrecision = 0.00000000000001; // 1e-14
		/// <summary>
		/// Starts as CurrentVersion. It is not part of Equals, so two setups that differ only in
		/// Version compare equal.
		/// </summary>
		public Version Version = CurrentVersion;
		public CursorsSetup Cursors = new CursorsSetup();
		public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
		public AscanSetup Ascan = new AscanSetup();
		public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
		public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
		public List<GroupSetup> GroupSetups = new List<GroupSetup>();
		public List<AlarmSetup> Alarms = new List<AlarmSetup>();
		public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
		public SpecimenSetup Specimen = new SpecimenSetup();

		public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
		public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

		#region IEquatable implementation

		/// <summary>
		/// Each part is compared by calling Equals on this instance's part, so a null part here
		/// throws NullReferenceException. Group, alarm and digital-input lists must match element
		/// by element in the same order.
		/// </summary>
		public bool Equals(ModelSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Cursors.Equals(other.Cursors)
					&& GeneralDisplay.Equals(other.GeneralDisplay)
					&& Ascan.Equals(other.Ascan)
					&& SoftwareInformation.Equals(other.SoftwareInformation)
					&& HardwareInformation.Equals(other.HardwareInformation)
					&& GroupSetups.SequenceEqual(other.GroupSetups)
					&& Alarms.SequenceEqual(other.Alarms)
					&& DigitalInputs.SequenceEqual(other.DigitalInputs)
					&& Specimen.Equals(other.Specimen)
					&& ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)
					&& PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ModelSetup);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion IEquatable implementation

		/// <summary>
		/// Every part is replaced by its own Clone, and Version is cloned only when it is not null.
		/// The result is then checked against the original with Equals before it is returned.
		/// </summary>
		public ModelSetup Clone()
		{
			ModelSetup clone = new ModelSetup
			{
				Cursors = this.Cursors.Clone(),
				GeneralDisplay = this.GeneralDisplay.Clone(),
				Ascan = this.Ascan.Clone(),
				SoftwareInformation = this.SoftwareInformation.Clone(),
				HardwareInformation = this.HardwareInformation.Clone(),
				GroupSetups = GroupSetups.Select(item => item.Clone()).ToList(),
				Alarms = Alarms.Select(item => item.Clone()).ToList(),
				DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
				Specimen = this.Specimen.Clone(),
				ConventionalTechnologySetup = this.ConventionalTechnologySetup.Clone(),
				PhasedArrayTechnologySetup = this.PhasedArrayTechnologySetup.Clone(),
				Version = this.Version == null ? null : this.Version.Clone()
			};

			// The check only catches drift in fields that the parts' Equals methods compare. A
			// field copied by Clone but skipped by Equals, or the reverse, passes silently.
			if (!Equals(clone))
			{
				throw new InvalidOperationException("Cloned setup is not equal to original.");
			}

			return clone;
		}

		#endregion Public members
	}

	/// <summary>
	/// Holds the probe assemblies of a multi-element connector. The list has no initializer and may
	/// be null.
	/// </summary>
	public class MultiElementConnectorSetup
	{
		public List<ProbeAssemblySetup> ProbeAssembliesSetup;

		#region Equals, Clone and GetHashCode methods

		public bool Equals(MultiElementConnectorSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// When either list is null, the connectors are equal only if both lists are null. An
			// empty list and a null list are therefore not equal.
			if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

			// Order of probe assemblies is significant.
			return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as MultiElementConnectorSetup);
		}

		public override int GetHashCode()
		{
			// Uses the list's element count as the hash. For example, any two connectors with
			// three assemblies share hash 3, and a null list gives 0.
			return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
		}

		#region Public members

		/// <summary>
		/// ProbeAssembliesSetup has no initializer; a null list stays null in the copy.
		/// </summary>
		public MultiElementConnectorSetup Clone()
		{
			return new MultiElementConnectorSetup
			{
				ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
			};
		}

		#endregion Public members

		#endregion Equals, Clone and GetHashCode methods
	}

	/// <summary>
	/// One palette as two ordered lists of colour strings, both initialised empty.
	/// </summary>
	public class PaletteSetup : IEquatable<PaletteSetup>
	{
		#region Public members

		public List<String> MainColors = new List<string>();
		public List<String> SpecialColors = new List<string>();

		#region IEquatable implementation

		public bool Equals(PaletteSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return MainColors.SequenceEqual(other.MainColors) &&
					SpecialColors.SequenceEqual(other.SpecialColors);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PaletteSetup);
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR. For example, 3 main and 2 special colours
			// give 1191 ^ 2 = 1189, and a null list here throws.
			return MainColors.Count * 397 ^ SpecialColors.Count;
		}

		#endregion IEquatable implementation

		#region Public members

		/// <summary>
		/// Copying into new lists detaches the copy from the original's lists. The strings
		/// themselves are immutable, so they can be shared.
		/// </summary>
		public PaletteSetup Clone()
		{
			return new PaletteSetup
			{
				MainColors = new List<string>(this.MainColors),
				SpecialColors = new List<string>(this.SpecialColors)
			};
		}

		#endregion Public members

		#endregion Public members
	}

	/// <summary>
	/// Four ordered palette lists (amplitude, position, TOFD and TFM zone of influence), each
	/// initialised empty.
	/// </summary>
	public class PalettesSetup : IEquatable<PalettesSetup>
	{
		#region Public members

		public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
		public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
		public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
		public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();

		#region IEquatable implementation

		public bool Equals(PalettesSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Each list must match element by element in the same order, using
			// PaletteSetup.Equals. A null list on this side makes SequenceEqual throw
			// ArgumentNullException.
			return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
					PositionPalettes.SequenceEqual(other.PositionPalettes) &&
					TofdPalettes.SequenceEqual(other.TofdPalettes) &&
					TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PalettesSetup);
		}

		// ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion IEquatable implementation

		#region Public members

		/// <summary>
		/// Every palette in all four lists is cloned on its own, so the copy shares no palette
		/// objects with the original.
		/// </summary>
		public PalettesSetup Clone()
		{
			return new PalettesSetup
			{
				AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
				PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
				TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
				TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList()
			};
		}

		#endregion Public members

		#endregion Public members
	}
}
