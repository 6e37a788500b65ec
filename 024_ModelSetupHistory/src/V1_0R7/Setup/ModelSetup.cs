/*
 * Root of the XML-serialized model setup. It holds a file name, two version stamps and one member
 * for each setup section, each created at construction. Equals compares the file name and every
 * section, passing the work to each section's own Equals or to SequenceEqual for the alarm and
 * digital input lists. Clone builds a copy section by section, then checks the copy with Equals
 * and throws if it does not compare equal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace ModelSetupHistory.V1_0R7.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        #region Relevant data

        /// <summary>
        /// Version stamp for this setup format: major 1, minor 0, build type R, build 7. Each new
        /// instance takes it as its Version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 7 };
        /// <summary>
        /// Shared tolerance for comparing doubles; GeneralDisplaySetup uses it for PercentageMode.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

        public string SaveFileName;
        public Version CreationVersion;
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

        #endregion

        #region Operators

        public bool Equals(ModelSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Version and CreationVersion are not compared, so setups that differ only in those
            // stamps are equal. Each section on this instance must be non-null, because its Equals
            // is called directly. Both lists are compared in order.
            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) && GeneralDisplay.Equals(other.GeneralDisplay)
                && Ascan.Equals(other.Ascan) && SoftwareInformation.Equals(other.SoftwareInformation)
                && HardwareInformation.Equals(other.HardwareInformation) && GroupSetups.Equals(other.GroupSetups)
                && Alarms.SequenceEqual(other.Alarms) && DigitalInputs.SequenceEqual(other.DigitalInputs) && Specimen.Equals(other.Specimen)
                && ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)
                && PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies each section.
        /// </summary>
        public ModelSetup Clone()
        {
            // Each section is cloned rather than assigned, so each must be non-null. The two
            // version stamps are cloned only when they are non-null.
            var cloned = new ModelSetup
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

            // Equals ignores both version stamps, so this check covers only the file name and the
            // sections. A section whose Clone drops data makes the whole Clone throw
            // InvalidOperationException.
            if (!Equals(cloned))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }
            return cloned;
        }

        #endregion Methods
    }
}
