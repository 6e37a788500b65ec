/*
 * Root of the setup tree: it serializes itself to XML, deep-copies itself and compares itself part
 * by part. Equals and EqualsWithExclusions differ only in their first checks and then share
 * EqualsWithoutExclusions. Clone builds the copy from each part's Clone, then runs Equals on the
 * copy and throws if the two differ.
 */
namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml.Serialization;

	[XmlRoot]
	public class ModelSetup : IEquatable<ModelSetup>
	{
		/// <summary>
		/// The Version field of every new instance points at this one object, so new setups report
		/// 1.0 R31.
		/// </summary>
		public static readonly Version CurrentVersion = new Version
		{
			Major = 1,
			Minor = 0,
			Type = Version.BuildType.R,
			Build = 31
		};

		public static readonly double DoublePrecision = 1e-14;

		public string SaveFileName;

		/// <summary>
		/// This holds a reference to CurrentVersion, not a copy. Clone instead gives the copy the
		/// result of Version.Clone, and a null Version stays null.
		/// </summary>
		public Version Version = CurrentVersion;

		public Version CreationVersion;

		public CursorsSetup Cursors = new CursorsSetup();

		public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

		public AscanSetup Ascan = new AscanSetup();

		public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

		public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

		public FileTraceabilitySetup FileTraceability;

		public GroupsSetup GroupSetups = new GroupsSetup();

		public List<AlarmSetup> Alarms = new List<AlarmSetup>();

		public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

		public SpecimenSetup Specimen = new SpecimenSetup();

		public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

		public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

		public GeoCoordinateSetup GeoCoordinate;

		public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

		/// <summary>
		/// Determines whether the specified <see cref="ModelSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="ModelSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="ModelSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ModelSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Version, CreationVersion, FileTraceability and GeoCoordinate are never compared, and
			// HardwareInformationSetup.Equals also ignores CreationPlatformSerialNumber.
			return this.GeneralDisplay.Equals(other.GeneralDisplay) &&
				this.SoftwareInformation.Equals(other.SoftwareInformation) &&
				this.HardwareInformation.Equals(other.HardwareInformation) &&
				this.EqualsWithoutExclusions(other);
		}

		/// <summary>
		/// Skips SoftwareInformation and HardwareInformation and compares GeneralDisplay with its
		/// own EqualsWithExclusions; every other check is the same as in Equals.
		/// </summary>
		public bool EqualsWithExclusions(ModelSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return this.GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) &&
				this.EqualsWithoutExclusions(other);
		}

		/// <summary>
		/// Returns at the first mismatch. Each part of this instance is dereferenced, so a null
		/// part throws NullReferenceException. The Alarms and DigitalInputs lists are compared in
		/// order.
		/// </summary>
		private bool EqualsWithoutExclusions(ModelSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			if (this.SaveFileName != other.SaveFileName)
				return false;

			if (!this.Cursors.Equals(other.Cursors))
				return false;

			if (!this.Ascan.Equals(other.Ascan))
				return false;

			if (!this.GroupSetups.Equals(other.GroupSetups))
				return false;

			if (!this.Alarms.SequenceEqual(other.Alarms))
				return false;

			if (!this.DigitalInputs.SequenceEqual(other.DigitalInputs))
				return false;

			if (!this.Specimen.Equals(other.Specimen))
				return false;

			if (!this.ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup))
				return false;

			if (!this.EncoderPresetSetup.Equals(other.EncoderPresetSetup))
				return false;

			if (!this.PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return this.Equals(other as ModelSetup);
		}

		/// <seealso href="https://msdn.microsoft.com/en-us/library/ms131190(v=vs.100).aspx#Anchor_4" />
		public override int GetHashCode()
		{
			// Returns the identity hash from object, so it does not depend on the fields that
			// Equals compares.
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// StringWriter reports UTF-16, so the XML declaration that XmlSerializer writes names
			// utf-16. A new serializer is built on every call.
			StringWriter stringWriter = new StringWriter();
			XmlSerializer serializer = new XmlSerializer(typeof(ModelSetup));

			serializer.Serialize(stringWriter, this);
			return stringWriter.ToString();
		}

		public ModelSetup Clone()
		{
			// FileTraceability and GeoCoordinate are shared with the original by reference. Every
			// other part goes through its own Clone, so a null part throws.
			ModelSetup copy = new ModelSetup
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
				Version = this.Version == null ? null : this.Version.Clone(),
				FileTraceability = this.FileTraceability,
				GeoCoordinate = this.GeoCoordinate,
				EncoderPresetSetup = this.EncoderPresetSetup.Clone(),
			};

			// This check covers only what Equals compares, so it cannot catch a difference in the
			// versions, FileTraceability or GeoCoordinate.
			if (!this.Equals(copy))
			{
				throw new InvalidOperationException("Cloned setup is not equal to original.");
			}

			return copy;
		}
	}
}
