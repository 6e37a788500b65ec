/*
 * Forms the root of the saved setup, marked for XML serialization, and owns one instance of each
 * part setup plus the alarm and digital input lists. Equals walks the parts and lists through
 * their own Equals. Clone rebuilds every part through its own Clone, then checks the copy against
 * the source with Equals and throws if they differ. The static version and precision values are
 * shared by every instance, and the precision is the tolerance used by the nested approximate
 * comparisons.
 */
using BaseUtil.Net.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static ModelSetupHistory.V1_0R20.Setup.Version;

namespace ModelSetupHistory.V1_0R20.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version 1.0 R20, the value each new instance takes for its Version field.
        /// </summary>
        public static readonly global::ModelSetupHistory.V1_0R20.Setup.Version CurrentVersion = new global::ModelSetupHistory.V1_0R20.Setup.Version()
        {
            Major = 1,
            Minor = 0,
            Type = BuildType.R,
            Build = 20
        };

        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual by FormationSetup and
        /// GeneralDisplaySetup.
        /// </summary>
        public static readonly double DoublePrecision = 1E-14;
        public string SaveFileName;
        /// <summary>
        /// A new ModelSetup holds the same object as CurrentVersion, not a copy; Clone gives the
        /// copy its own Version.
        /// </summary>
        public global::ModelSetupHistory.V1_0R20.Setup.Version Version = CurrentVersion;
        /// <summary>
        /// The part fields start as new instances, so a fresh object, or one read by XmlSerializer
        /// with elements missing, can be compared and cloned without null checks.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public global::ModelSetupHistory.V1_0R20.Setup.Version CreationVersion;
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        /// <summary>
        /// Starts null, unlike the other parts. Equals and Clone allow for null here.
        /// </summary>
        public EncoderPresetSetup EncoderPresetSetup;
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

            // Version and CreationVersion are not compared, so setups that differ only in version
            // are equal. The part fields are called directly and must be non-null on this
            // instance.
            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) &&
                GeneralDisplay.Equals(other.GeneralDisplay) && Ascan.Equals(other.Ascan) &&
                SoftwareInformation.Equals(other.SoftwareInformation) &&
                HardwareInformation.Equals(other.HardwareInformation) && GroupSetups.Equals(other.GroupSetups) &&
                Alarms.SequenceEqual(other.Alarms) && DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                Specimen.Equals(other.Specimen) && ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                (EncoderPresetSetup == null ? other.EncoderPresetSetup == null : EncoderPresetSetup.Equals(other.EncoderPresetSetup)) &&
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

        /// <summary>
        /// Deep-copies the parts through their own Clone methods.
        /// </summary>
        public ModelSetup Clone()
        {
            ModelSetup clone = new ModelSetup
            {
                Cursors = this.Cursors.Clone(),
                GeneralDisplay = this.GeneralDisplay.Clone(),
                Ascan = this.Ascan.Clone(),
                SoftwareInformation = this.SoftwareInformation.Clone(),
                HardwareInformation = this.HardwareInformation.Clone(),
                GroupSetups = this.GroupSetups.Clone(),
                Alarms = this.Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = this.DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = this.Specimen.Clone(),
                ConventionalTechnologySetup = this.ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = this.PhasedArrayTechnologySetup.Clone(),
                SaveFileName = this.SaveFileName,
                CreationVersion = this.CreationVersion == null ? null : this.CreationVersion.Clone(),
                Version = this.Version == null ? null : this.Version.Clone(),
                EncoderPresetSetup = this.EncoderPresetSetup == null ? null : this.EncoderPresetSetup.Clone()
            };

            // Every part is compared with its own Equals, so any part whose Equals rejects its own
            // copy makes this throw. Version and CreationVersion fall outside this check.
            if (!this.Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
