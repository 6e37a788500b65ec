/*
 * The root of a saved setup, marked for XML serialization. It gathers the cursor, display, A-scan,
 * software, hardware, group, alarm, digital input, specimen and technology setups, together with a
 * file name and version stamps. Equals compares the file name and every nested setup. Clone
 * deep-copies each of them, then checks the copy with Equals and throws if the copy differs.
 * DoublePrecision is the shared tolerance that nested setups pass for approximate double
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R12.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// The version stamp of this setup layout: major 1, minor 0, build type R, build 12. New
        /// instances take it as their Version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version()
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 12
        };

        /// <summary>
        /// Equal to 1e-14; FormationSetup and GeneralDisplaySetup pass it as the tolerance to
        /// Comparison.AreApproximatelyEqual.
        /// </summary>
        public static readonly double DoublePrecision = 0.00000000000001;

        public string SaveFileName;
        /// <summary>
        /// Starts as the shared CurrentVersion object. Neither Version nor CreationVersion takes
        /// part in Equals.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Has no default value, so it stays null unless it is set or deserialized.
        /// </summary>
        public Version CreationVersion;

        public CursorsSetup Cursors = new CursorsSetup();

        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public AscanSetup Ascan = new AscanSetup();

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        public GroupsSetup GroupSetups = new GroupsSetup();
        
        /// <summary>
        /// Alarms and DigitalInputs are compared in order and must be non-null for both Equals and
        /// Clone.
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

            if (this == other)
            {
                return true;
            }

            // Each nested setup is dereferenced directly, so all of them must be non-null; the
            // field initializers make sure of that for a new instance.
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

        public override bool Equals(Object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }

        /// <summary>
        /// A null CreationVersion stays null in the copy.
        /// </summary>
        public ModelSetup Clone()
        {
            // The object initializer runs after the field initializers, so the default nested
            // setups the constructor creates are replaced by the clones.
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
                Version = Version == null ? null : Version.Clone()
            };

            // Checks the copy: if a nested Clone leaves out a field that its Equals compares, the
            // check fails and InvalidOperationException is thrown instead of returning a partial
            // copy. The two version fields escape this check because Equals ignores them.
            if (!Equals(result))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return result;
        }
    }
}
