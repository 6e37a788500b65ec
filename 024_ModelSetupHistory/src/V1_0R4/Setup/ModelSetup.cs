using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Root of the SetupHistory; holds all the relevant information about the setup file.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version of the setup file.
        /// </summary>
        public Version Version = CurrentVersion;
        /// <summary>
        /// Format version written by this model, 1.0 R4. Every new instance starts with Version set
        /// to it through the field initializer.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 4};

        /// <summary>
        /// The name of the save file.
        /// </summary>
        public string SaveFileName;

        /// <summary>
        /// The Software Version that created the setup file
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Represents the cursors configurations in A-Scan view.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();

        /// <summary>
        /// Represents the general display configuration, such as screen layout, groups and contexts that are shown or hidden,
        /// layout, theme, brightness, show summation, and indication table.
        /// </summary>
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        /// <summary>
        /// Contains all the a-scan configurations.
        /// </summary>
        public AscanSetup Ascan = new AscanSetup();

        /// <summary>
        /// Information about the version of current software and where is available to be updated.
        /// </summary>
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        /// <summary>
        /// Hardware information like Hardware module and platform.
        /// </summary>
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        /// <summary>
        /// List of groups with all information about setup, amplitude, time corrected gain, gates, modes, floating gates,
        /// I-Scan laws, TCG, TCG Modificators, Wedge index references, A-Scan, Thickness adjustement, unit, name, reading, 
        /// time based and index based configuration.
        /// </summary>
        public List<GroupSetup> GroupSetups = new List<GroupSetup>();

        /// <summary>
        /// List of all alarms configuration.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// List of all the device's outputs configuration, containing their enabled state and State Settings.
        /// </summary>
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        /// <summary>
        /// Information of current specimen surface for sound path and index correction.
        /// </summary>
        public SpecimenSetup Specimen = new SpecimenSetup();

        /// <summary>
        /// Represents the required setup for Conventional Technologies.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        /// <summary>
        /// PhasedArray TechnologySetup.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        /// <summary>
        /// Value setup for double comparison precision.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

        #region IEquatable

        /// <summary>
        /// Indicates whether the parameters of the current instance are the same as an other instance.
        /// It is mainly used in a testing framework to avoid cloning parameters from 1 file to another.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Version and CreationVersion are not compared. Every child and list must be non-null,
            // because Equals or SequenceEqual is called on each one. The three lists are compared
            // element by element in order, so the same groups, alarms or inputs in another order
            // count as different.
            return SaveFileName == other.SaveFileName
                   && Cursors.Equals(other.Cursors)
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

        /// <summary>
        /// Indicates whether the parameters of the current instance are the same as an other instance, only if the other 
        /// object is ModelSetup type.
        /// It is mainly used in a testing framework to avoid cloning parameters from 1 file to another.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, which the typed overload
            // rejects.
            return Equals(other as ModelSetup);
        }

        /// <summary>
        /// Returns Hash code for the class.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public ModelSetup Clone()
        {
            // Every child must be non-null, because Clone is called on each.
            var clone = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Select(item => item.Clone()).ToList(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone()
            };

            // Checks each child's Clone against the same Equals used elsewhere. A field that
            // Equals compares but Clone fails to copy makes this throw InvalidOperationException.
            // A field copied but never compared passes unnoticed, so new fields belong in both
            // methods.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
        #endregion
    }
}
