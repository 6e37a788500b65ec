/*
 * Forms the root of a saved model setup. It holds a version stamp, and it holds the cursor,
 * display, A-scan, software, hardware, group, alarm, digital input, specimen and technology
 * setups. Equals compares each part through its own Equals, and the alarm and input lists in
 * order. Clone deep-copies every part and then checks the copy against the original with Equals,
 * throwing if they differ. Because Equals skips the two version fields, that check does not cover
 * them.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R9.Setup
{
	/// <summary>
	/// Makes this type the root element when read or written with XmlSerializer.
	/// </summary>
	[XmlRoot]
	public class ModelSetup : IEquatable<ModelSetup>
	{
		/// <summary>
		/// The version stamp for this setup format: major 1, minor 0, build type R, build 9.
		/// </summary>
		internal static readonly Version CurrentVersion = new Version
		{
			Major = 1,
			Minor = 0,
			Type = Version.BuildType.R,
			Build = 9
		};

		/// <summary>
		/// The tolerance that CursorsSetup and GeneralDisplaySetup pass to
		/// Comparison.AreApproximatelyEqual when comparing doubles.
		/// </summary>
		public static readonly double DoublePrecision = 1E-14;

		/// <summary>
		/// Each new setup starts with CurrentVersion as its version.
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

		public string SaveFileName;

		/// <summary>
		/// Stays null unless set by other code; Clone keeps a null as null.
		/// </summary>
		public Version CreationVersion;

		public bool Equals(ModelSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			// Version and CreationVersion take no part here. Each sub-setup's Equals is called on
			// this side's field directly, so all of them must be non-null on this side.
			if (SaveFileName != other.SaveFileName || !Cursors.Equals(other.Cursors) || !GeneralDisplay.Equals(other.GeneralDisplay) || !Ascan.Equals(other.Ascan) || !SoftwareInformation.Equals(other.SoftwareInformation) || !HardwareInformation.Equals(other.HardwareInformation) || !GroupSetups.Equals(other.GroupSetups) || !Alarms.SequenceEqual(other.Alarms) || !DigitalInputs.SequenceEqual(other.DigitalInputs) || !Specimen.Equals(other.Specimen) || !ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) || !PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
			{
				return false;
			}
			return true;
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
		/// Every sub-setup and both lists are dereferenced without null checks, so only the two
		/// version fields may be null here.
		/// </summary>
		public ModelSetup Clone()
		{
			ModelSetup modelSetup = new ModelSetup
			{
				Cursors = Cursors.Clone(),
				GeneralDisplay = GeneralDisplay.Clone(),
				Ascan = Ascan.Clone(),
				SoftwareInformation = SoftwareInformation.Clone(),
				HardwareInformation = HardwareInformation.Clone(),
				GroupSetups = GroupSetups.Clone(),
				Alarms = (from item in Alarms
					select item.Clone()).ToList(),
				DigitalInputs = (from item in DigitalInputs
					select item.Clone()).ToList(),
				Specimen = Specimen.Clone(),
				ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
				PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
				SaveFileName = SaveFileName,
				CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
				Version = Version == null ? null : Version.Clone()
			};
			// Doubles are copied bit for bit, so the tolerant comparisons pass. The check only
			// fails if some part's Clone and Equals disagree, and it then throws
			// InvalidOperationException instead of returning the copy.
			if (!Equals(modelSetup))
			{
				throw new InvalidOperationException("Cloned setup is not equal to original.");
			}
			return modelSetup;
		}
	}
}
