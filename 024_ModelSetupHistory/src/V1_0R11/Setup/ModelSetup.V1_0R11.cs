/*
 * Defines ModelSetup, the XML root object of a saved setup for this version, and the settings
 * types it and its groups are built from: alarms with their conditions, A-scan, cursor, digital
 * input, general display, hardware and group settings, plus device and layout settings. Nearly
 * every type follows one pattern: Equals(T) returns early on null and on the same reference and
 * then compares field by field, and Equals(object) forwards to it. GetHashCode mixes some or all
 * of the compared fields, and Clone builds a new instance member by member, cloning nested setups
 * and list items. Lists are compared in order with SequenceEqual, except the alarm group ids.
 * ModelSetup.Clone chains every child Clone and then checks the copy against the original with
 * Equals, so a child whose Clone and Equals disagree makes it throw.
 */
namespace ModelSetupHistory.V1_0R11.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Layout;

	using Enums;

	using Math = BaseUtil.Net.Math.Comparison;

	using Collections = BaseUtil.Net.Collections.Comparison;

	#region ModelSetup
	/// <summary>
	/// XmlSerializer reads and writes the public fields, and the XmlRoot attribute marks this class
	/// as the document root. Each nested setup and list starts out non-null, so code that builds a
	/// setup from scratch can fill them in place.
	/// </summary>
	[System.Xml.Serialization.XmlRoot]
	public class ModelSetup : IEquatable<ModelSetup>
	{
		/// <summary>
		/// A new setup holds the CurrentVersion object itself, so every fresh instance shares that
		/// one Version object until the field is replaced.
		/// </summary>
		public Version Version = CurrentVersion;
		public CursorsSetup Cursors = new CursorsSetup();
		public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
		public AscanSetup Ascan = new AscanSetup();
		public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
		public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
		public GroupsSetup GroupSetups = new GroupsSetup();
		public List<AlarmSetup> Alarms = new List<AlarmSetup>();
		public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
		public SpecimenSetup Specimen = new SpecimenSetup();
		public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
		public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

		/// <summary>
		/// The fully qualified name of the file the set up was saved to.
		/// </summary>
		public string SaveFileName;

		/// <summary>
		/// Left null unless set, and Clone keeps a null as null.
		/// </summary>
		public Version CreationVersion;

		/// <summary>
		/// The precision used when checking if two doubles are approximately equal.
		/// </summary>
		public static readonly double DoublePrecision = 1e-14;

		/// <summary>
		/// Version 1.0 R11, matching the namespace this setup type lives in.
		/// </summary>
		internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 11 };

		#region IEquatable<ModelSetup>
		public bool Equals(ModelSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// SaveFileName is compared as a string, the child setups through their own Equals, and
			// the alarm and digital input lists in order. Version and CreationVersion are not
			// compared, so two setups that differ only in version count as equal. Every child
			// field and both lists must be non-null on this side, because each is dereferenced
			// directly.
			return (SaveFileName == other.SaveFileName
					&& Cursors.Equals(other.Cursors)
					&& GeneralDisplay.Equals(other.GeneralDisplay)
					&& Ascan.Equals(other.Ascan)
					&& SoftwareInformation.Equals(other.SoftwareInformation)
					&& HardwareInformation.Equals(other.HardwareInformation)
					&& GroupSetups.Equals(other.GroupSetups)
					&& Alarms.SequenceEqual(other.Alarms)
					&& DigitalInputs.SequenceEqual(other.DigitalInputs)
					&& Specimen.Equals(other.Specimen)
					&& ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)
					&& PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup)
				);
		}
		public override bool Equals(object other) { return this.Equals(other as ModelSetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion IEquatable<ModelSetup>

		/// <summary>
		/// Deep-copies the setup by cloning each child and each list item. SaveFileName is shared,
		/// which is enough for an immutable string, and the two versions are cloned when they are
		/// present.
		/// </summary>
		public ModelSetup Clone()
		{
			var ret = new ModelSetup
			{
				Cursors = this.Cursors.Clone(),
				GeneralDisplay = this.GeneralDisplay.Clone(),
				Ascan = this.Ascan.Clone(),
				SoftwareInformation = this.SoftwareInformation.Clone(),
				HardwareInformation = this.HardwareInformation.Clone(),
				GroupSetups = this.GroupSetups.Clone(),
				Alarms = this.Alarms.Select(item => item.Clone()).ToList(),
				DigitalInputs = this.DigitalInputs.Select(item => item.Clone()).ToList(),
				Specimen = this.Specimen.Clone(),
				ConventionalTechnologySetup = this.ConventionalTechnologySetup.Clone(),
				PhasedArrayTechnologySetup = this.PhasedArrayTechnologySetup.Clone(),
				SaveFileName = this.SaveFileName,
				CreationVersion = this.CreationVersion == null ? null : this.CreationVersion.Clone(),
				Version = this.Version == null ? null : this.Version.Clone()
			};

			// Checks the copy with this same Equals, so a child Clone that drops or alters a
			// compared field throws here instead of passing on an unequal copy. The versions are
			// not checked, because Equals ignores them.
			if (!Equals(ret)) { throw new InvalidOperationException("Cloned setup is not equal to original."); }

			return ret;
		}
	}
	#endregion ModelSetup

	#region AlarmSetup
	/// <summary>
	/// One alarm: an id, three enable flags, a list of group ids, a list of conditions with a
	/// boolean operator, and count, delay and hold values. SelectedGroupIDs and AlarmConditions
	/// have no default and stay null until set.
	/// </summary>
	public class AlarmSetup : IEquatable<AlarmSetup>
	{
		public uint ID;
		public bool IsEnabled;
		public bool IsBuzzerEnabled;
		public bool IsDigitalOutputEnabled;
		public List<uint> SelectedGroupIDs;
		public List<AlarmConditionSetup> AlarmConditions;
		public BooleanOperator Operator;
		public int CountToRaise;
		public double Delay;
		public double HoldTime;

		#region IEquatable<AlarmSetup>
		public bool Equals(AlarmSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// SelectedGroupIDs goes through Collections.IsContentEqual, while AlarmConditions must
			// match in order. Delay and HoldTime use double.Equals, which is exact and treats NaN
			// as equal to NaN, not the tolerance GeneralDisplaySetup uses.
			return (
				ID == other.ID
				&& IsEnabled == other.IsEnabled
				&& IsBuzzerEnabled == other.IsBuzzerEnabled
				&& IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
				&& Collections.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs)
				&& AlarmConditions.SequenceEqual(other.AlarmConditions)
				&& Operator == other.Operator
				&& CountToRaise == other.CountToRaise
				&& Delay.Equals(other.Delay)
				&& HoldTime.Equals(other.HoldTime)
			);
		}
		/// <summary>
		/// Unlike the as-cast used elsewhere in this file, the exact type check rejects an instance
		/// of a derived class.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }

			if (obj.GetType() != GetType()) { return false; }

			return Equals((AlarmSetup)obj);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				// Each field is folded in as hash * 397 ^ next inside unchecked, so overflow
				// wraps. The uint id is cast straight to int, so id 3000000000 starts the hash at
				// -1294967296.
				var hashCode = (int)ID;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
				// XOR over the distinct ids makes this part ignore order and repeats. A uint
				// hashes to its own value, so {1, 2} and {2, 1, 1} both give 1 ^ 2 = 3.
				hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
				// Only the number of conditions enters the hash, and equal ordered lists always
				// share it. A null list counts as 0.
				hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
				hashCode = (hashCode * 397) ^ (int)Operator;
				hashCode = (hashCode * 397) ^ CountToRaise;
				hashCode = (hashCode * 397) ^ Delay.GetHashCode();
				hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();

				return hashCode;
			}
		}

		#endregion IEquatable<AlarmSetup>

		/// <summary>
		/// Condition items are cloned and the group ids are copied into a new list, so edits to the
		/// clone's lists leave the original's alone. Both lists must be non-null here, because
		/// Select is called on each directly.
		/// </summary>
		public AlarmSetup Clone()
		{
			return new AlarmSetup()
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
				SelectedGroupIDs = new List<uint>(this.SelectedGroupIDs.Select(item => item))
			};
		}
	}

	/// <summary>
	/// One alarm condition: an optional gate id, an optional signalled flag and an optional
	/// thickness limit type. Nullable fields compare equal when both are null, and a null hashes to
	/// 0.
	/// </summary>
	public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
	{
		public uint? GateID;
		public bool? IsSignaled;
		public ThicknessLimitType? ThicknessLimitType;

		#region IEquatable<AlarmConditionSetup>
		public bool Equals(AlarmConditionSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return GateID == other.GateID
				   && IsSignaled == other.IsSignaled
				   && ThicknessLimitType == other.ThicknessLimitType;
		}
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }

			if (obj.GetType() != GetType()) { return false; }

			return Equals((AlarmConditionSetup)obj);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = GateID.GetHashCode();
				hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
				hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
				return hashCode;
			}
		}
		#endregion IEquatable<AlarmConditionSetup>

		public AlarmConditionSetup Clone()
		{
			return new AlarmConditionSetup()
			{
				GateID = this.GateID,
				IsSignaled = this.IsSignaled,
				ThicknessLimitType = this.ThicknessLimitType
			};
		}
	}
	#endregion AlarmSetup

	#region AscanSetup
	/// <summary>
	/// A-scan display settings: an appearance, six show flags, two cell counts and a grid colour.
	/// All are value types, so the member-wise copy in Clone is a full copy.
	/// </summary>
	public class AscanSetup : IEquatable<AscanSetup>
	{
		public AscanAppearanceType Appearance;
		public bool ShowReadings;
		public bool ShowEnvelope;
		public bool ShowSizingCurves;
		public bool ShowTcgGainCurve;
		public bool ShowReferenceAmplitude;
		public bool ShowGrid;
		public int UltrasoundCellQuantity;
		public int AmplitudeCellQuantity;
		public AscanGridColorType GridColor;

		#region IEquatable<AscanSetup>
		public bool Equals(AscanSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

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
		public override bool Equals(object other) { return this.Equals(other as AscanSetup); }
		public override int GetHashCode()
		{
			unchecked
			{
				// Uses the additive 17 and 23 scheme instead of 397 and XOR. Starting at 17, the
				// first step gives 17 * 23 = 391 plus Appearance's hash.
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
		#endregion IEquatable<AscanSetup>

		public AscanSetup Clone()
		{
			return new AscanSetup
			{
				Appearance = Appearance,
				ShowReadings = ShowReadings,
				ShowEnvelope = ShowEnvelope,
				ShowSizingCurves = ShowSizingCurves,
				ShowTcgGainCurve = ShowTcgGainCurve,
				ShowReferenceAmplitude = ShowReferenceAmplitude,
				ShowGrid = ShowGrid,
				UltrasoundCellQuantity = UltrasoundCellQuantity,
				AmplitudeCellQuantity = AmplitudeCellQuantity,
				GridColor = GridColor
			};
		}
	}
	#endregion AscanSetup

	#region CursorsSetup
	/// <summary>
	/// Uses the same 17 and 23 hash as AscanSetup, over all three fields.
	/// </summary>
	public class CursorsSetup : IEquatable<CursorsSetup>
	{
		public CursorMovingMode MovingMode;
		public bool ShowCursor;
		public bool ShowCursorValues;

		#region IEquatable<CursorsSetup>
		public bool Equals(CursorsSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return MovingMode == other.MovingMode
				   && ShowCursor == other.ShowCursor
				   && ShowCursorValues == other.ShowCursorValues;
		}
		public override bool Equals(object other) { return this.Equals(other as CursorsSetup); }
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 17;
				hash = hash * 23 + MovingMode.GetHashCode();
				hash = hash * 23 + ShowCursor.GetHashCode();
				hash = hash * 23 + ShowCursorValues.GetHashCode();
				return hash;
			}
		}
		#endregion IEquatable<CursorsSetup>

		public CursorsSetup Clone()
		{
			return new CursorsSetup
			{
				MovingMode = this.MovingMode,
				ShowCursor = this.ShowCursor,
				ShowCursorValues = this.ShowCursorValues
			};
		}
	}
	#endregion CursorsSetup

	#region DigitalInputSetup
	/// <summary>
	/// Equality needs the same id, command and enabled flag. The hash casts the id and the enum
	/// command straight to int before mixing them.
	/// </summary>
	public class DigitalInputSetup : IEquatable<DigitalInputSetup>
	{
		public uint ID;
		public DigitalInputCommand InputCommand;
		public bool IsEnabled;

		#region IEquatable<DigitalInputSetup>
		public bool Equals(DigitalInputSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return ID == other.ID
				   && InputCommand == other.InputCommand
				   && IsEnabled == other.IsEnabled;
		}
		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }

			if (obj.GetType() != GetType()) { return false; }

			return Equals((DigitalInputSetup)obj);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = (int)ID;
				hashCode = (hashCode * 397) ^ (int)InputCommand;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				return hashCode;
			}
		}
		#endregion IEquatable<DigitalInputSetup>

		public DigitalInputSetup Clone()
		{
			return new DigitalInputSetup
			{
				ID = this.ID,
				InputCommand = this.InputCommand,
				IsEnabled = this.IsEnabled
			};
		}
	}
	#endregion DigitalInputSetup

	#region DeviceSetup
	public class DeviceSetup : IEquatable<DeviceSetup>
	{
		public bool EnableTouchscreen;
		public int Brightness;

		#region IEquatable<DeviceSetup>
		public bool Equals(DeviceSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return EnableTouchscreen == other.EnableTouchscreen
				   && Brightness == other.Brightness;
		}
		public override bool Equals(object other) { return this.Equals(other as DeviceSetup); }
		/// <summary>
		/// The bool part is only 0 or 397, so the product cannot overflow. Touchscreen on with
		/// brightness 50 gives 397 ^ 50 = 447.
		/// </summary>
		public override int GetHashCode() { return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness; }
		#endregion IEquatable<DeviceSetup>

		public DeviceSetup Clone()
		{
			return new DeviceSetup
			{
				EnableTouchscreen = this.EnableTouchscreen,
				Brightness = this.Brightness
			};
		}
	}
	#endregion DeviceSetup

	#region GeneralDisplaySetup
	/// <summary>
	/// Screen-wide display settings, free-text notes and header, and a nested PalettesSetup that
	/// starts non-null. Notes and Header are compared with string ==, so they must match exactly,
	/// null included.
	/// </summary>
	public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
	{
		public LayoutType CurrentLayout;
		public LayoutGroupMode LayoutGroupMode;
		public LayoutScreenMode LayoutScreenMode;
		public bool ShowIndicationTable;
		public ThemeType Theme;
		public bool ShowHelpInWizard;
		public double PercentageMode;
		public bool ShowWeld;
		public bool ShowLegs;
		public DateTime SaveDateTime;
		public string Notes;
		public string Header;
		public PalettesSetup PalettesSetup = new PalettesSetup();

		#region IEquatable<GeneralDisplaySetup>
		public bool Equals(GeneralDisplaySetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// PercentageMode, the only double here, goes through Math.AreApproximatelyEqual with
			// ModelSetup.DoublePrecision, 1e-14, as the tolerance. SaveDateTime uses DateTime ==,
			// which compares ticks and ignores Kind.
			return CurrentLayout == other.CurrentLayout
				&& LayoutGroupMode == other.LayoutGroupMode
				&& LayoutScreenMode == other.LayoutScreenMode
				&& ShowIndicationTable == other.ShowIndicationTable
				&& Theme == other.Theme
				&& ShowHelpInWizard == other.ShowHelpInWizard
				&& Math.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
				&& ShowWeld == other.ShowWeld
				&& ShowLegs == other.ShowLegs
				&& SaveDateTime == other.SaveDateTime
				&& Notes == other.Notes
				&& Header == other.Header
				&& PalettesSetup.Equals(other.PalettesSetup);
		}
		public override bool Equals(object other) { return this.Equals(other as GeneralDisplaySetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion IEquatable<GeneralDisplaySetup>

		/// <summary>
		/// Value fields and strings are copied across, and only PalettesSetup is cloned, so it must
		/// be non-null.
		/// </summary>
		public GeneralDisplaySetup Clone()
		{
			return new GeneralDisplaySetup
			{
				CurrentLayout = this.CurrentLayout,
				LayoutGroupMode = this.LayoutGroupMode,
				LayoutScreenMode = this.LayoutScreenMode,
				ShowIndicationTable = this.ShowIndicationTable,
				Theme = this.Theme,
				ShowHelpInWizard = this.ShowHelpInWizard,
				PercentageMode = this.PercentageMode,
				ShowWeld = this.ShowWeld,
				ShowLegs = this.ShowLegs,
				SaveDateTime = this.SaveDateTime,
				Notes = this.Notes,
				Header = this.Header,
				PalettesSetup = this.PalettesSetup.Clone()
			};
		}
	}
	#endregion GeneralDisplaySetup

	#region  HardwareInformationSetup
	/// <summary>
	/// Holds two enum ids. Equals skips the reference shortcut, which changes nothing, because
	/// comparing the two fields of the same object is always true.
	/// </summary>
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		public ModuleType ModuleId;
		public PlatformType PlatformId;

		#region IEquatable<HardwareInformationSetup>
		public bool Equals(HardwareInformationSetup other)
		{
			return other != null && ModuleId == other.ModuleId
				   && PlatformId == other.PlatformId;
		}
		public override bool Equals(object other) { return this.Equals(other as HardwareInformationSetup); }
		public override int GetHashCode() { return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode()); }
		#endregion IEquatable<HardwareInformationSetup>

		public HardwareInformationSetup Clone()
		{
			return new HardwareInformationSetup
			{
				ModuleId = ModuleId,
				PlatformId = PlatformId
			};
		}
	}
	#endregion  HardwareInformationSetup

	#region GroupsSetup
	/// <summary>
	/// Holds the group list and the id of the current group. Equality needs the groups in the same
	/// order and the same current id, and Clone clones each group into a new list.
	/// </summary>
	public class GroupsSetup : IEquatable<GroupsSetup>
	{
		public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
		public uint CurrentGroupID;

		#region IEquatable<GroupsSetup>
		public bool Equals(GroupsSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return GroupSetupList.SequenceEqual(other.GroupSetupList)
				   && CurrentGroupID == other.CurrentGroupID;
		}
		public override bool Equals(object other) { return this.Equals(other as GroupsSetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion IEquatable<GroupsSetup>

		public GroupsSetup Clone()
		{
			return new GroupsSetup
			{
				GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
				CurrentGroupID = CurrentGroupID
			};
		}
	}

	/// <summary>
	/// Scalar fields and strings are copied as they are. The four nested setups have no default, so
	/// a new GroupSetup holds nulls there until they are assigned.
	/// </summary>
	public class GroupSetup : IEquatable<GroupSetup>
	{
		public uint ID;
		public UltrasoundCorrectionType UltrasoundCorrectionType;
		public UltrasoundUnitType UltrasoundUnitType;
		public string UserName;
		public string AutoName;
		public bool TimeCorrectedGainIsModificationByContext;
		public DataSourceType DataSource;
		public bool GatesByContext;
		public uint CurrentGateID;

		public ReadingSetup ReadingSetup;

		public ThicknessSettingsSetup ThicknessSettings;
		public List<CScanSourceSetup> CScanSources;
		public GroupPositionSetup GroupPositions;
		public int CurrentContextID;

		#region IEquatable<GroupSetup>
		/// <summary>
		/// ReadingSetup, ThicknessSettings, CScanSources and GroupPositions may be null on either
		/// side; two nulls match.
		/// </summary>
		public bool Equals(GroupSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// object.Equals(a, b) covers ReadingSetup, ThicknessSettings and GroupPositions. It
			// returns true for two nulls and false for one, and otherwise calls a.Equals(b).
			// CScanSources needs its own check, because List<T>.Equals compares references and not
			// elements.
			return ID == other.ID
				&& UltrasoundCorrectionType == other.UltrasoundCorrectionType
				&& UltrasoundUnitType == other.UltrasoundUnitType
				&& UserName == other.UserName
				&& AutoName == other.AutoName
				&& TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
				&& DataSource == other.DataSource
				&& GatesByContext == other.GatesByContext
				&& CurrentGateID == other.CurrentGateID
				&& Equals(ReadingSetup, other.ReadingSetup)
				&& Equals(ThicknessSettings, other.ThicknessSettings)
				&& (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources)))
				&& Equals(GroupPositions, other.GroupPositions)
				&& CurrentContextID == other.CurrentContextID;
		}
		public override bool Equals(object other) { return this.Equals(other as GroupSetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion IEquatable<GroupSetup>

		/// <summary>
		/// Null nested setups stay null through ?., and the rest are cloned, with CScanSources
		/// cloned item by item into a new list.
		/// </summary>
		public GroupSetup Clone()
		{
			return new GroupSetup
			{
				ID = ID,
				UltrasoundCorrectionType = UltrasoundCorrectionType,
				UltrasoundUnitType = UltrasoundUnitType,
				UserName = UserName,
				AutoName = AutoName,
				TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
				DataSource = DataSource,
				GatesByContext = GatesByContext,
				CurrentGateID = CurrentGateID,
				ReadingSetup = ReadingSetup?.Clone(),
				ThicknessSettings = ThicknessSettings?.Clone(),
				CScanSources = CScanSources?.Select(item => item.Clone()).ToList(),
				GroupPositions = GroupPositions?.Clone(),
				CurrentContextID = CurrentContextID
			};
		}
	}
	#endregion GroupsSetup

	#region LayoutSetup

	/// <summary>
	/// Holds two lists compared in order, either of which may be null. It has no Clone, unlike the
	/// other setups in this file.
	/// </summary>
	public class LayoutSetup : IEquatable<LayoutSetup>
	{
		public List<LayoutDisposition> Layout;
		public List<GroupScansConfiguration> GroupScanConfigurations;

		#region IEquatable
		public bool Equals(LayoutSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			return ListEquals(Layout, other.Layout)
				&& ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
		}
		/// <summary>
		/// The same reference, which includes both null, is equal, and exactly one null is unequal.
		/// Otherwise the items must match in order.
		/// </summary>
		private static bool ListEquals<T>(List<T> first, List<T> second)
		{
			if (ReferenceEquals(first, second)) { return true; }
			if (first == null || second == null) { return false; }
			return first.SequenceEqual(second);
		}
		public override bool Equals(object other) { return this.Equals(other as LayoutSetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		#endregion IEquatable
	}
	#endregion
}
