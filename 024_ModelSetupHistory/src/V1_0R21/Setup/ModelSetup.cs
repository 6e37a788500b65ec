/*
 * This is the root of the saved model, marked [XmlRoot] for XML serialization. It ties together
 * the cursor, display, A-scan, software, hardware, group, alarm, digital-input, specimen,
 * encoder-preset and both technology setups. Every nested setup except EncoderPresetSetup and
 * CreationVersion starts initialized, and Equals and Clone dereference them directly. Equals hands
 * off to each setup's own Equals. Clone calls each setup's Clone, then checks the result against
 * the original with Equals and throws if they differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R21.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        public string SaveFileName;

        /// <summary>
        /// Each new instance starts with Version set to CurrentVersion (major 1, minor 0, build
        /// type R, build 21). Static readonly fields are initialized before any instance, so the
        /// value is ready here.
        /// </summary>
        public Version Version = CurrentVersion;
        public static readonly Version CurrentVersion = new Version()
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 21,
        };

        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public Version CreationVersion;
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        /// <summary>
        /// No initializer, so this stays null until assigned or read from a file. Equals and Clone
        /// allow for null here.
        /// </summary>
        public EncoderPresetSetup EncoderPresetSetup;
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        /// <summary>
        /// This is the tolerance that FormationSetup and GeneralDisplaySetup pass to
        /// Comparison.AreApproximatelyEqual.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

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

            // Version and CreationVersion are left out of the comparison, so setups with different
            // versions can still be equal. Alarms and DigitalInputs must match in count and order.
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
                   && (EncoderPresetSetup == null ? other.EncoderPresetSetup == null : EncoderPresetSetup.Equals(other.EncoderPresetSetup))
                   && PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup)
                ;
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
            // The object initializer runs after the field initializers, so the default sub-setups
            // created by the constructor are replaced by clones of this instance's setups.
            ModelSetup other = new ModelSetup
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
                Version = Version == null ? null : Version.Clone(),
                EncoderPresetSetup = EncoderPresetSetup == null ? null : EncoderPresetSetup.Clone(),
            };
            // This self-check catches a nested Clone and Equals that disagree: a member dropped by
            // a Clone, or compared differently, makes the whole clone fail with
            // InvalidOperationException. Version and CreationVersion are not covered, because
            // Equals skips them.
            if (!Equals(other))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return other;
        }
    }
}
