/*
 * Root of the saved setup and marked for XML serialization. It owns the cursors, display, A-scan,
 * software, hardware, group, alarm, digital input, specimen and technology setups. Equals passes
 * each part to that part's Equals and compares the two lists in order. Clone deep-copies every
 * part and then checks the copy against the original with Equals, throwing if they differ, so any
 * part whose Clone and Equals disagree is caught at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R8.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Every new ModelSetup gets this object as its Version through the field initializer
        /// below.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0, 
            Type = Version.BuildType.R,
            Build = 8,
        };

        /// <summary>
        /// Tolerance that the cursor and general display comparisons pass to
        /// Comparison.AreApproximatelyEqual.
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
        /// <summary>
        /// Alarms and digital inputs compare in list order and are cloned item by item.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();

        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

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

            // CreationVersion and Version are not compared, so setups that differ only in version
            // are equal. Every part field must be non-null, since its Equals is called on it
            // directly.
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

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public ModelSetup Clone()
        {
            var modelSetup = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation =  SoftwareInformation.Clone(),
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
            };

            // The self-check runs the full Equals above, so it covers every compared part but not
            // CreationVersion or Version. If it fails, InvalidOperationException is thrown and no
            // copy is returned.
            if (!Equals(modelSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return modelSetup;
        }
    }
}
