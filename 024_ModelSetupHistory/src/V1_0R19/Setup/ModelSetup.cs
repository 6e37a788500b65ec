/*
 * Root of the setup tree, marked for XmlSerializer, which gathers every setup section with value
 * equality and a verified deep Clone. Equals walks the sections in turn and stops at the first
 * mismatch. Clone copies each section through its own Clone, then compares the result with the
 * original and throws InvalidOperationException if they differ. Version and CreationVersion are
 * cloned but are not part of Equals, so that check does not cover them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R19.Setup
{
    [XmlRoot]
    public class ModelSetup : System.IEquatable<ModelSetup>
    {
        #region Fields

        /// <summary>
        /// Shared static instance; Version.ToString renders it as V1_0R19.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 19 };

        public static readonly double DoublePrecision = 1e-14;

        public string SaveFileName;
        /// <summary>
        /// Starts as a reference to the shared CurrentVersion object rather than a copy; Clone
        /// gives the copy its own Version.
        /// </summary>
        public Version Version = CurrentVersion;
        public Version CreationVersion;
        /// <summary>
        /// The sections are created at construction, and Equals and Clone call into them without
        /// null checks.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        /// <summary>
        /// This has no default. Equals and Clone allow for null here.
        /// </summary>
        public EncoderPresetSetup EncoderPresetSetup;

        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        #endregion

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

            // Alarms and DigitalInputs are compared in order, and every section except
            // EncoderPresetSetup is dereferenced without a null test.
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
                   (EncoderPresetSetup == null ? other.EncoderPresetSetup == null : EncoderPresetSetup.Equals(other.EncoderPresetSetup)) &&
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode(); // disable "Overrides Add GetHashCode" warning.
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ModelSetup Clone()
        {
            // Sections and lists are cloned member by member so the copy shares no mutable section
            // with the original; null versions and a null encoder preset stay null.
            var c = new ModelSetup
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
                EncoderPresetSetup = EncoderPresetSetup == null ? null : EncoderPresetSetup.Clone()
            };

            // Verifies the copy with Equals, so a section whose Clone drops or alters a compared
            // value makes Clone throw instead of returning a different setup.
            if (!this.Equals(c))
            {
                throw new System.InvalidOperationException("Cloned setup is not equal to original.");
            }
            return c;
        }
    }
}
