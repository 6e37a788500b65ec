/*
 * Root of the saved model setup, tying together the cursors, display, A-scan, software and
 * hardware information, groups, alarms, digital inputs, specimen and both technology setups. Every
 * child starts non-null. Equals walks the children in a fixed order through each child's own
 * Equals or SequenceEqual. Clone deep-copies each child and then checks the copy against the
 * original with that same Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// XmlRoot marks the class as the root element for XmlSerializer, which reads and writes its
    /// public fields.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Tolerance that CursorsSetup and GeneralDisplaySetup pass to
        /// Comparison.AreApproximatelyEqual for their double fields.
        /// </summary>
        public static readonly double DoublePrecision = 1E-14;
        /// <summary>
        /// Default for Version on every new instance, built as 1.0 of build type R, build 2.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 2};

        public Version CreationVersion;
        public Version Version = CurrentVersion;
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        /// <summary>
        /// The lists compare in order in Equals, so reordering the groups, alarms or inputs makes
        /// two setups unequal.
        /// </summary>
        public List<GroupSetup> GroupSetups = new List<GroupSetup>();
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

            // Neither Version nor CreationVersion takes part, so setups carrying different
            // versions can still compare equal. SequenceEqual throws if either side's list is
            // null.
            return Cursors.Equals(other.Cursors) &&
                   GeneralDisplay.Equals(other.GeneralDisplay) &&
                   Ascan.Equals(other.Ascan) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   GroupSetups.SequenceEqual(other.GroupSetups) &&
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
            // Every child field must be non-null here, because each is cloned without a null
            // check. The two versions are the only fields allowed to be null.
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
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone()
            };

            // The clone is checked with Equals, so any child whose Clone and Equals disagree makes
            // this throw InvalidOperationException rather than return a copy that compares
            // unequal.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
