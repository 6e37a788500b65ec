/*
 * Defines a tree of setup data classes for model version 1.0 R22, rooted at ModelSetup, which is
 * marked as an XML root for serialization. Each class compares its own fields in Equals and copies
 * them in Clone, and parents reach down through child Equals, static object.Equals or
 * SequenceEqual, which uses the element types' Equals(object) overrides. Several double fields are
 * compared within ModelSetup.DoublePrecision, while others are compared exactly. ModelSetup.Clone
 * builds its copy from every child's Clone and then compares the copy with the original, throwing
 * if they differ, so each child's Clone and Equals must agree field for field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using ModelSetupHistory.V1_0R22.Setup;
using ModelSetupHistory.V1_0R22.Setup.Layout;
using ModelSetupHistory.V1_0R22.Setup.Enums;
using ModelSetupHistory.V1_0R22.Setup.Layout.Scan.Descriptors;

using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
	/// <summary>
	/// One digital input's command and enabled flag; Equals and the hash both use all three fields.
	/// </summary>
	public class DigitalInputSetup : IEquatable<DigitalInputSetup>
	{
		public uint ID;
		public DigitalInputCommand InputCommand;
		public bool IsEnabled;

		public bool Equals(DigitalInputSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return ID == other.ID &&
				   InputCommand == other.InputCommand &&
				   IsEnabled == other.IsEnabled;
		}

		/// <summary>
		/// The GetType check means an instance of a derived type never equals a base instance
		/// through this overload, even with matching fields.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((DigitalInputSetup)obj);
		}

		public override int GetHashCode()
		{
			// Mixes the fields with multiply-by-397 and XOR. Example: ID 1, InputCommand value 2,
			// IsEnabled false (hash 0) gives ((1*397)^2)*397 = 399*397 = 158403, then 158403^0 =
			// 158403.
			return ((((int)ID * 397) ^ (int)InputCommand) * 397) ^ IsEnabled.GetHashCode();
		}

		/// <summary>
		/// All fields are values, so the copy shares no state with the original.
		/// </summary>
		public DigitalInputSetup Clone()
		{
			return new DigitalInputSetup
			{
				ID = ID,
				InputCommand = InputCommand,
				IsEnabled = IsEnabled
			};
		}
	}

	/// <summary>
	/// There is no Equals(object) override, so ModelSetup calls this typed Equals directly instead
	/// of relying on default comparison.
	/// </summary>
	public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
	{
		public EncoderPresetId PresetId;

		public bool Equals(EncoderPresetSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (PresetId != other.PresetId)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Internal, so only code in this assembly, such as ModelSetup.Clone, can copy a preset.
		/// </summary>
		internal EncoderPresetSetup Clone()
		{
			return new EncoderPresetSetup
			{
				PresetId = PresetId
			};
		}
	}

	/// <summary>
	/// The two distances are compared within a tolerance, not exactly, and there is no
	/// Equals(object) override, which is why GroupSetup calls the typed Equals by hand.
	/// </summary>
	public class FormationSetup : IEquatable<FormationSetup>
	{
		public double TofdTargetEntryPointDistance;
		public double TofdTargetBackwallDistance;

		/// <summary>
		/// Without a reference check, even the same instance goes through both tolerance
		/// comparisons, which use ModelSetup.DoublePrecision (1e-14) as the allowed difference.
		/// </summary>
		public bool Equals(FormationSetup other)
		{
			if (other == null)
			{
				return false;
			}

			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
				   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
		}

		public FormationSetup Clone()
		{
			return new FormationSetup
			{
				TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
				TofdTargetBackwallDistance = TofdTargetBackwallDistance
			};
		}
	}

	/// <summary>
	/// Display preferences plus save metadata and the palette set; Equals compares every field.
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
		/// <summary>
		/// Starts non-null because Equals and Clone dereference it without a null check; setting it
		/// to null makes both throw.
		/// </summary>
		public PalettesSetup PalettesSetup = new PalettesSetup();

		/// <summary>
		/// PercentageMode alone uses the tolerance; SaveDateTime uses DateTime ==, which compares
		/// ticks only, and Notes and Header use ordinal string equality.
		/// </summary>
		public bool Equals(GeneralDisplaySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return CurrentLayout == other.CurrentLayout &&
				   LayoutGroupMode == other.LayoutGroupMode &&
				   LayoutScreenMode == other.LayoutScreenMode &&
				   ShowIndicationTable == other.ShowIndicationTable &&
				   Theme == other.Theme &&
				   ShowHelpInWizard == other.ShowHelpInWizard &&
				   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision) &&
				   ShowWeld == other.ShowWeld &&
				   ShowLegs == other.ShowLegs &&
				   SaveDateTime == other.SaveDateTime &&
				   Notes == other.Notes &&
				   Header == other.Header &&
				   PalettesSetup.Equals(other.PalettesSetup);
		}

		/// <summary>
		/// The as-cast yields null for null or a different type, which the typed Equals turns into
		/// false.
		/// </summary>
		public override bool Equals(object other)
		{
			return Equals(other as GeneralDisplaySetup);
		}

		#region GetHashCode
		/// <summary>
		/// Returns the object's identity-based hash; it doesn't combine the fields that Equals
		/// compares.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		/// <summary>
		/// Strings are shared, as they are immutable, while PalettesSetup is deep-copied through
		/// its own Clone.
		/// </summary>
		public GeneralDisplaySetup Clone()
		{
			return new GeneralDisplaySetup
			{
				CurrentLayout = CurrentLayout,
				LayoutGroupMode = LayoutGroupMode,
				LayoutScreenMode = LayoutScreenMode,
				ShowIndicationTable = ShowIndicationTable,
				Theme = Theme,
				ShowHelpInWizard = ShowHelpInWizard,
				PercentageMode = PercentageMode,
				ShowWeld = ShowWeld,
				ShowLegs = ShowLegs,
				SaveDateTime = SaveDateTime,
				Notes = Notes,
				Header = Header,
				PalettesSetup = PalettesSetup.Clone()
			};
		}
	}

	/// <summary>
	/// An ordered list of positions; order matters for equality.
	/// </summary>
	public class GroupPositionSetup : IEquatable<GroupPositionSetup>
	{
		public List<PositionSetup> Positions = new List<PositionSetup>();

		/// <summary>
		/// SequenceEqual uses the default comparer, which reaches PositionSetup's typed Equals; a
		/// null Positions list on either side throws.
		/// </summary>
		public bool Equals(GroupPositionSetup other)
		{
			return other != null && Positions.SequenceEqual(other.Positions);
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupPositionSetup);
		}

		public override int GetHashCode()
		{
			// Equal lists always have equal counts, so this hash agrees with Equals even though it
			// spreads values poorly.
			return Positions.Count;
		}

		/// <summary>
		/// Each position is cloned so edits to the copy don't reach the original's elements.
		/// </summary>
		public GroupPositionSetup Clone()
		{
			List<PositionSetup> Tempo = new List<PositionSetup>();

			foreach (var element in Positions)
			{
				Tempo.Add(element.Clone());
			}

			return new GroupPositionSetup
			{
				Positions = Tempo
			};
		}
	}

	/// <summary>
	/// Per-group settings: names, unit and correction modes, gates, readings, C-scan sources,
	/// positions and palette zoom. CScanSources, ReadingSetup, ThicknessSettings and GroupPositions
	/// may be null, but PaletteZoomSetups must be set for both Equals and Clone.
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
		public FormationSetup FormationSetup;
		public List<PaletteZoomSetup> PaletteZoomSetups;

		public bool Equals(GroupSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// PaletteZoomSetups must be non-null, because SequenceEqual throws on a null source. Two
			// null CScanSources match, and the nested setups go through the static Equals, except
			// FormationSetup: it has no Equals(object) override, so its typed Equals is called when set.
			return ID == other.ID &&
				   UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
				   UltrasoundUnitType == other.UltrasoundUnitType &&
				   UserName == other.UserName &&
				   AutoName == other.AutoName &&
				   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
				   DataSource == other.DataSource &&
				   GatesByContext == other.GatesByContext &&
				   CurrentGateID == other.CurrentGateID &&
				   Equals(ReadingSetup, other.ReadingSetup) &&
				   Equals(ThicknessSettings, other.ThicknessSettings) &&
				   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
				   Equals(GroupPositions, other.GroupPositions) &&
				   CurrentContextID == other.CurrentContextID &&
				   (FormationSetup == null ? other.FormationSetup == null : FormationSetup.Equals(other.FormationSetup)) &&
				   PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// FormationSetup and PaletteZoomSetups are dereferenced without null checks here, so Clone
		/// requires both to be set.
		/// </summary>
		public GroupSetup Clone()
		{
			// Keeps null as null instead of turning it into an empty list, so the copy still
			// compares equal to the original.
			List<CScanSourceSetup> ClonedCScanSources = CScanSources == null ? null : new List<CScanSourceSetup>();

			// Iterating an empty sequence when CScanSources is null skips the loop, so
			// ClonedCScanSources is never added to while null.
			foreach (var item in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
			{
				ClonedCScanSources.Add(item.Clone());
			}

			var ClonedPaletteZoomSetups = new List<PaletteZoomSetup>();

			foreach(var item in PaletteZoomSetups)
			{
				ClonedPaletteZoomSetups.Add(item.Clone());
			}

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
				CScanSources = ClonedCScanSources,
				GroupPositions = GroupPositions?.Clone(),
				CurrentContextID = CurrentContextID,
				FormationSetup = FormationSetup.Clone(),
				PaletteZoomSetups = ClonedPaletteZoomSetups
			};
		}
	}

	/// <summary>
	/// All groups plus the ID of the selected one; list order is part of equality.
	/// </summary>
	public class GroupsSetup : IEquatable<GroupsSetup>
	{
		public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
		public uint CurrentGroupID;

		public bool Equals(GroupsSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// SequenceEqual reaches GroupSetup.Equals(object), so groups are compared field by
			// field in list order.
			return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
				   CurrentGroupID == other.CurrentGroupID;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupsSetup);
		}

		#region GetHashCode

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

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
	/// Identifies the module and platform; CreationPlatformSerialNumber is carried along but is not
	/// part of equality.
	/// </summary>
	public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
	{
		public ModuleType ModuleId;
		public PlatformType PlatformId;
		public string CreationPlatformSerialNumber;

		/// <summary>
		/// Two setups that differ only in CreationPlatformSerialNumber compare equal, and the hash
		/// below uses the same two fields.
		/// </summary>
		public bool Equals(HardwareInformationSetup other)
		{
			return other != null && ModuleId == other.ModuleId &&
				   PlatformId == other.PlatformId;
		}

		public override bool Equals(object other)
		{
			return Equals(other as HardwareInformationSetup);
		}

		public override int GetHashCode()
		{
			return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
		}

		public HardwareInformationSetup Clone()
		{
			return new HardwareInformationSetup
			{
				ModuleId = ModuleId,
				PlatformId = PlatformId,
				CreationPlatformSerialNumber = CreationPlatformSerialNumber
			};
		}
	}

	/// <summary>
	/// Screen layout dispositions and per-group scan configurations; either list may be null.
	/// </summary>
	public class LayoutSetup : IEquatable<LayoutSetup>
	{
		public List<LayoutDisposition> Layout;
		public List<GroupScansConfiguration> GroupScanConfigurations;

		public bool Equals(LayoutSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return ListEquals(Layout, other.Layout) &&
				   ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
		}

		/// <summary>
		/// Same reference, including both null, gives true; exactly one null gives false; otherwise
		/// elements are compared in order with T's default equality. Example: null vs null is true,
		/// null vs an empty list is false.
		/// </summary>
		private static bool ListEquals<T>(List<T> first, List<T> second)
		{
			if (ReferenceEquals(first, second))
			{
				return true;
			}

			if (first == null || second == null)
			{
				return false;
			}

			return first.SequenceEqual(second);
		}

		public override bool Equals(object other)
		{
			return Equals(other as LayoutSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>
	/// Root of the setup tree. Each field initializer gives a fresh child, except Version, which
	/// starts as a reference to the shared static CurrentVersion, and EncoderPresetSetup, which
	/// starts null.
	/// </summary>
	[XmlRoot]
	public class ModelSetup : IEquatable<ModelSetup>
	{
		/// <summary>
		/// Version stamp for setups created by this model: 1.0, build type R, build 22.
		/// </summary>
		public static readonly Version CurrentVersion = new Version
		{
			Major = 1,
			Minor = 0,
			Type = Version.BuildType.R,
			Build = 22
		};

		/// <summary>
		/// Shared tolerance for the approximate double comparisons in FormationSetup and
		/// GeneralDisplaySetup.
		/// </summary>
		public static readonly double DoublePrecision = 0.00000000000001; // epsilon
		public string SaveFileName;
		public Version Version = CurrentVersion;
		public Version CreationVersion;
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
		/// <summary>
		/// Has no initializer, so it may be null; Equals and Clone both check for that.
		/// </summary>
		public EncoderPresetSetup EncoderPresetSetup;
		public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

		/// <summary>
		/// Every child apart from EncoderPresetSetup is dereferenced without a null check, so all
		/// of them must be set on this instance; Alarms and DigitalInputs are compared in list
		/// order.
		/// </summary>
		public bool Equals(ModelSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Version and CreationVersion are not compared, so setups saved by different model
			// versions can compare equal.
			return SaveFileName == other.SaveFileName &&
				   Cursors.Equals(other.Cursors) &&
				   GeneralDisplay.Equals(other.GeneralDisplay) &&
				   Ascan.Equals(other.Ascan) &&
				   SoftwareInformation.Equals(other.SoftwareInformation) &&
				   HardwareInformation.Equals(other.HardwareInformation) &&
				   GroupSetups.Equals(other.GroupSetups) &&
				   Alarms.SequenceEqual(other.Alarms) &&
				   DigitalInputs.SequenceEqual(other.DigitalInputs) &&
				   Specimen.Equals(other.Specimen) &&
				   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
				   (EncoderPresetSetup == null ? other.EncoderPresetSetup == null : EncoderPresetSetup.Equals(other.EncoderPresetSetup)) &&
				   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ModelSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Copies every child through its own Clone; Version and CreationVersion get their own
		/// copies instead of sharing references.
		/// </summary>
		public ModelSetup Clone()
		{
			ModelSetup result = new ModelSetup
			{
				Cursors = Cursors.Clone(),
				GeneralDisplay = GeneralDisplay.Clone(),
				Ascan = Ascan.Clone(),
				SoftwareInformation = SoftwareInformation.Clone(),
				HardwareInformation = HardwareInformation.Clone(),
				GroupSetups = GroupSetups.Clone(),
				Alarms = Alarms.Select(item => item.Clone()).ToList(),
				DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
				Specimen = Specimen.Clone(),
				ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
				PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
				SaveFileName = SaveFileName,
				CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
				Version = Version == null ? null : Version.Clone(),
				EncoderPresetSetup = EncoderPresetSetup == null ? null : EncoderPresetSetup.Clone()
			};

			// Self-check: any child whose Clone drops a field, or whose Equals fails on a fresh
			// copy, makes this throw. Version is excluded from Equals, so its copy is not checked
			// here.
			if (!Equals(result))
			{
				throw new InvalidOperationException("Cloned setup is not equal to original.");
			}

			return result;
		}
	}

	/// <summary>
	/// Holds probe assemblies for the multi-element connector; the list may be null.
	/// </summary>
	public class MultiElementConnectorSetup
	{
		public List<ProbeAssemblySetup> ProbeAssembliesSetup;

		public bool Equals(MultiElementConnectorSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// When either list is null, the result is true only if both are null.
			if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
			{
				return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
			}

			// ProbeAssemblySetup overrides Equals(object), so SequenceEqual compares the fields
			// rather than references.
			return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
		}


		public override bool Equals(object other)
		{
			return Equals(other as MultiElementConnectorSetup);
		}

		public override int GetHashCode()
		{
			// Count-based, so it agrees with Equals: equal lists have equal counts, and two null
			// lists both hash to 0.
			return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
		}

		/// <summary>
		/// The null-conditional keeps a null list null, so the copy still compares equal.
		/// </summary>
		public MultiElementConnectorSetup Clone()
		{
			return new MultiElementConnectorSetup
			{
				ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
			};
		}
	}

	/// <summary>
	/// A palette as two ordered lists of color strings, compared ordinally and case-sensitively.
	/// </summary>
	public class PaletteSetup : IEquatable<PaletteSetup>
	{
		public List<string> MainColors = new List<string>();
		public List<string> SpecialColors = new List<string>();

		public bool Equals(PaletteSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return MainColors.SequenceEqual(other.MainColors) &&
				   SpecialColors.SequenceEqual(other.SpecialColors);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PaletteSetup);
		}

		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so this is (Main*397)^Special. Example: 3
			// main and 2 special colors give 1191^2 = 1189.
			return MainColors.Count * 397 ^ SpecialColors.Count;
		}

		/// <summary>
		/// New lists mean adding or removing colors on the copy leaves the original unchanged; the
		/// strings themselves are shared.
		/// </summary>
		public PaletteSetup Clone()
		{
			return new PaletteSetup
			{
				MainColors = new List<string>(MainColors),
				SpecialColors = new List<string>(SpecialColors)
			};
		}
	}

	/// <summary>
	/// Six separate palette families, each an ordered list; Equals compares each family in order.
	/// </summary>
	public class PalettesSetup : IEquatable<PalettesSetup>
	{
		public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
		public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
		public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
		public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
		public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
		public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

		public bool Equals(PalettesSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes) &&
				   PositionPalettes.SequenceEqual(other.PositionPalettes) &&
				   TofdPalettes.SequenceEqual(other.TofdPalettes) &&
				   TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes) &&
				   TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes) &&
				   CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PalettesSetup);
		}

		#region GetHashCode

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		public PalettesSetup Clone()
		{
			return new PalettesSetup
			{
				AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
				PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
				TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
				TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
				TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
				CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList()
			};
		}
	}

	/// <summary>
	/// Zoom and pan for one palette type; it has no IEquatable, so GroupSetup's SequenceEqual
	/// reaches it through the Equals(object) override.
	/// </summary>
	public class PaletteZoomSetup
	{
		public PaletteType PaletteType;
		public double Zoom;
		public double Pan;

		public PaletteZoomSetup Clone()
		{
			return new PaletteZoomSetup()
			{
				PaletteType = PaletteType,
				Zoom = Zoom,
				Pan = Pan
			};
		}

		public override bool Equals(object obj)
		{
			// The type test rejects null and other types before the private overload runs, so that
			// overload never sees null.
			if (!(obj is PaletteZoomSetup)) { return false; }
			var paletteZoomSetup = obj as PaletteZoomSetup;
			return this.Equals(paletteZoomSetup);
		}

		/// <summary>
		/// double.Equals is exact, with no tolerance, and treats NaN as equal to NaN.
		/// </summary>
		private bool Equals(PaletteZoomSetup other)
		{
			return PaletteType == other.PaletteType &&
				   Zoom.Equals(other.Zoom) &&
				   Pan.Equals(other.Pan);
		}

		public override int GetHashCode()
		{
			// Unchecked lets the multiplications wrap on overflow instead of throwing.
			unchecked
			{
				var hashCode = (int)PaletteType;
				hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
				hashCode = (hashCode * 397) ^ Pan.GetHashCode();
				return hashCode;
			}
		}
	}

	/// <summary>
	/// Groups the single- and multi-element connector setups; both start non-null.
	/// </summary>
	public class PhasedArrayTechnologySetup
	{
		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
		public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Static object.Equals returns true when both are null, false when one is null, and
			// otherwise calls the first argument's Equals(object).
			return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
				   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
		}


		public override bool Equals(object other)
		{
			return Equals(other as PhasedArrayTechnologySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Both connector setups are dereferenced here, so Clone requires them to be non-null.
		/// </summary>
		public PhasedArrayTechnologySetup Clone()
		{
			return new PhasedArrayTechnologySetup
			{
				SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
				MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
			};
		}
	}

	/// <summary>
	/// A position value with its type and reference axis.
	/// </summary>
	public class PositionSetup : IEquatable<PositionSetup>
	{
		public double Value;
		public PositionType Type;
		public AxisType ReferenceAxisType;

		/// <summary>
		/// Value is compared with ==, so any difference, however small, makes positions unequal,
		/// and NaN never equals itself here.
		/// </summary>
		public bool Equals(PositionSetup other)
		{
			return other != null && Value == other.Value &&
				   Type == other.Type &&
				   ReferenceAxisType == other.ReferenceAxisType;
		}

		public override bool Equals(object other)
		{
			return Equals(other as PositionSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public PositionSetup Clone()
		{
			return new PositionSetup
			{
				Value = Value,
				Type = Type,
				ReferenceAxisType = ReferenceAxisType
			};
		}
	}

	/// <summary>
	/// One probe assembly on a connector, with receiver, centering and leg-count details; all four
	/// fields take part in equality.
	/// </summary>
	public class ProbeAssemblySetup
	{
		public int ConnectorIdentifier;
		public bool ProbeAssemblyHasReceiver;
		public bool ProbeAssemblyIsCentered;
		public int LegCount;

		public bool Equals(ProbeAssemblySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return ConnectorIdentifier == other.ConnectorIdentifier &&
				   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
				   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
				   LegCount == other.LegCount;
		}


		public override bool Equals(object other)
		{
			return Equals(other as ProbeAssemblySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ProbeAssemblySetup Clone()
		{
			return new ProbeAssemblySetup
			{
				ConnectorIdentifier = ConnectorIdentifier,
				ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
				ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
				LegCount = LegCount
			};
		}
	}

	/// <summary>
	/// Readings is a list of reading lists; ReadingListId is compared after the readings.
	/// </summary>
	public class ReadingSetup : IEquatable<ReadingSetup>
	{
		public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
		public int ReadingListId;

		public bool Equals(ReadingSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (!IsReadingsEquals(Readings, other.Readings))
			{
				return false;
			}

			return ReadingListId == other.ReadingListId;
		}

		public override bool Equals(object other)
		{
			return Equals(other as ReadingSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ReadingSetup Clone()
		{
			// Each inner list is copied into a new list, so editing an inner list of the clone
			// doesn't touch the original's.
			var clonedReadings = Readings.Select(readingList => readingList.ToList()).ToList();

			return new ReadingSetup
			{
				Readings = clonedReadings,
				ReadingListId = ReadingListId
			};
		}

		/// <summary>
		/// Returns false when either argument is null, including when both are null, so a
		/// ReadingSetup with null Readings never equals another. Example: two outer lists of 2 and
		/// 1 inner lists differ at the count check; with equal counts, each pair of inner lists
		/// must match element by element.
		/// </summary>
		public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
		{
			if (readings1 == null || readings2 == null)
			{
				return false;
			}

			// Checking the counts first keeps the loop, which is bounded by readings1, from
			// indexing past the end of readings2.
			if (readings1.Count != readings2.Count)
			{
				return false;
			}
			for (int i = 0; i < readings1.Count; i++)
			{
				if (!readings1[i].SequenceEqual(readings2[i]))
				{
					return false;
				}
			}

			return true;
		}
	};
}
