/*
 * Roots the setup tree that XmlSerializer reads and writes, with every section initialised to a
 * default instance so a new setup is complete. Equals compares each section through that section's
 * own Equals. Clone builds the copy from each section's Clone and then checks it with Equals, so
 * Clone throws if any section's copy does not compare equal to its source. Version and
 * CreationVersion are copied by Clone but are never compared.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R13.Setup
{
    [XmlRoot]
    public class ModelSetup : System.IEquatable<ModelSetup>
    {
        /// <summary>
        /// The Version field initialiser assigns this value to every new setup. Each new ModelSetup
        /// therefore refers to this one static instance until its Version is reassigned.
        /// </summary>
        internal static readonly Version CurrentVersion = new()
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 13
        };

        public static readonly double DoublePrecision = 1e-14;
        public Version Version = CurrentVersion;
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public string? SaveFileName; // Setup file path
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();
        public Version? CreationVersion;

        /// <summary>
        /// SaveFileName is compared first, by ordinal string equality, so two setups that differ
        /// only in file path are unequal. The sections are compared without null checks and rely on
        /// their initialisers. Alarms and DigitalInputs must match item by item and in order.
        /// </summary>
        public bool Equals(ModelSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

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
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// CreationVersion stays null when the original has none.
        /// </summary>
        public ModelSetup Clone()
        {
            ModelSetup clone = new()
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
                CreationVersion = CreationVersion?.Clone(),
                Version = Version?.Clone()
            };

            // The clone must compare equal to this instance. Version and CreationVersion are not
            // compared, so a difference in them cannot trigger this check.
            if (!Equals(clone))
            {
                throw new System.InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
