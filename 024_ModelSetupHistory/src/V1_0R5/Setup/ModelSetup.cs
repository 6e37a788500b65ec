/*
 * Root object of a saved setup, marked with XmlRoot for XmlSerializer, which collects cursors,
 * display, A-scan, software and hardware information, groups, alarms, digital inputs, specimen and
 * the two technology setups. Equals walks every nested part through its own Equals and compares
 * the two lists in order. Clone deep-copies each part and then checks the result with Equals
 * before returning it. Every nested part starts as a new object, so a fresh instance can be
 * compared and cloned without null checks on them.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Each new instance points its Version field at this same object until the field is
        /// replaced; Clone gives the copy its own instance through Version.Clone.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 5 };

        /// <summary>
        /// Tolerance handed to Comparison.AreApproximatelyEqual by CursorsSetup and
        /// GeneralDisplaySetup for their double fields.
        /// </summary>
        public static readonly double DoublePrecision = 1.0E-14;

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

        public Version CreationVersion;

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

            // Version and CreationVersion are not compared, so setups that differ only in them
            // count as equal. Alarms and DigitalInputs must match in the same order.
            return SaveFileName == other.SaveFileName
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

        public ModelSetup Clone()
        {
            // The initializer overrides the default Version, so a null Version in the original
            // stays null in the copy rather than becoming CurrentVersion.
            var clone = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.ConvertAll(item => item.Clone()),
                DigitalInputs = DigitalInputs.ConvertAll(item => item.Clone()),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone()
            };

            // The clone is checked against the original and rejected with
            // InvalidOperationException if they differ, so a field added to any nested Equals but
            // not copied by that part's Clone makes every ModelSetup.Clone throw.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
