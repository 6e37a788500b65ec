/*
 * Gathers every part of a saved setup into one XML-serializable root, together with a file name
 * and two version stamps. Equality walks the parts one by one through their own Equals. Clone
 * copies each part through its own Clone and then uses that same Equals to confirm the copy.
 * ToString renders the whole tree as XML text. Equals and Clone call each part directly, so they
 * rely on the parts being non-null. The field initializers give a new setup that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R23.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// The version stamp this model level writes. A new instance's Version field points at this
        /// same object rather than at a copy.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 23,
        };

        /// <summary>
        /// Precision for double values. Elevation, Amplitude, Velocity should be compare by this value.
        /// </summary>
        public static readonly double DoublePrecision = 1E-14;

        /// <summary>
        /// Starts as a reference to CurrentVersion itself. Clone gives the copy its own Version
        /// object, and a null Version stays null.
        /// </summary>
        public Version Version = CurrentVersion;
        public string SaveFileName;
        /// <summary>
        /// Has no initializer, so it is null unless set. Clone keeps null as null.
        /// </summary>
        public Version CreationVersion;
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
        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        public bool Equals(ModelSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Version and CreationVersion are not compared, so setups that differ only in their
            // version stamps are equal. SaveFileName uses string ==, so two null names match.
            // Alarms and DigitalInputs must match in length and order. A null part on this side
            // throws NullReferenceException.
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
                EncoderPresetSetup.Equals(other.EncoderPresetSetup) &&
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

        public override string ToString()
        {
            // Builds a new XmlSerializer for ModelSetup on each call and writes the whole setup
            // into a string buffer, which becomes the returned XML text.
            var sw = new StringWriter();
            var serializer = new XmlSerializer(typeof(ModelSetup));
            serializer.Serialize(sw, this);
            return sw.ToString();
        }

        /// <summary>
        /// Copies each part and then checks the copy against the original.
        /// </summary>
        public ModelSetup Clone()
        {
            var clone = new ModelSetup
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
                EncoderPresetSetup = EncoderPresetSetup.Clone(),
            };
            // This check only covers fields that Equals compares. A part whose Clone leaves out
            // such a field makes this throw. Differences in Version, CreationVersion or the
            // hardware serial number pass through unnoticed.
            if (!Equals(clone))
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            return clone;
        }
    }
}
