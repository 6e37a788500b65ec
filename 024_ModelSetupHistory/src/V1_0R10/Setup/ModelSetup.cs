using System;
using System.Collections.Generic;
using System.Linq;
using static ModelSetupHistory.V1_0R10.Setup.Version;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for complete setup of the instrument.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Filename of the associated setup file, if any was ever created.
        /// </summary>
        public string SaveFileName;
        
        /// <summary>
        /// Container for the version of the Cygnus application.
        /// </summary>
        public Version CreationVersion;
        
        /// <summary>
        /// Version of the setup.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Container for cursors setup.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();

        /// <summary>
        /// Container for general display setup.
        /// </summary>
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        /// <summary>
        /// Container for ascan setup.
        /// </summary>
        public AscanSetup Ascan = new AscanSetup();

        /// <summary>
        /// Container for software information setup.
        /// </summary>
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        /// <summary>
        /// Container for hardware information setup.
        /// </summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        /// <summary>
        /// Container for groups setups.
        /// </summary>
        public GroupsSetup GroupSetups = new GroupsSetup();
        
        /// <summary>
        /// List of the alarm setups.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// List of the digital input setups.
        /// </summary>
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        /// <summary>
        /// Container for specimen setup.
        /// </summary>
        public SpecimenSetup Specimen = new SpecimenSetup();

        /// <summary>
        /// Container for conventional technology setup.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        /// <summary>
        /// Container for phased array technology setup.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        /// <summary>
        /// New instances take this value through the Version field initializer. It is 1.0 R build
        /// 10, matching this namespace.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = BuildType.R, Build = 10 };

        /// <summary>
        /// This is the tolerance handed to AreApproximatelyEqual for the cursor positions and for
        /// PercentageMode. Changing it changes equality, and with it the self-check in Clone.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

	    /// <summary>
        /// Tests whether the given setup matches this one.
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

            // Version and CreationVersion take no part in equality. Alarms and DigitalInputs must
            // match element by element in the same order. Every container has its Equals called
            // directly, so a null container on this instance throws NullReferenceException.
            return
                SaveFileName == other.SaveFileName &&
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
                PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
        public override bool Equals(object other)
        {
            // Any object that is not a ModelSetup becomes null through the as-cast and never
            // matches.
            return Equals(other as ModelSetup);
        }

        /// <summary>
        /// Computes the hash code for this setup.
        /// </summary>
		/// <remarks>
        /// You can use this function for inserting setups in a collection such as a hash table.
		/// </remarks>
        public override int GetHashCode()
        {
            return SaveFileName == null ? 0 : SaveFileName.GetHashCode();
        }

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public ModelSetup Clone()
        {
            var clone = new ModelSetup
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
				Version = Version == null ? null : Version.Clone()
            };

            // The copy is checked against the original, so any member Clone that drops or alters a
            // compared field makes this method throw InvalidOperationException instead of
            // returning a differing copy.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
			}

            return clone;
        }
    }
}
