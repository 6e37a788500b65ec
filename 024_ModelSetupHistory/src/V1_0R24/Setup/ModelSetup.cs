/*
 * Root of a saved setup, written to and read from XML with ModelSetup as the root element. It owns
 * the sub-setups, most of them started as new default objects, and combines their Equals and
 * Clone. Equals compares the sub-setups and the file name, and Clone copies the tree and checks
 * the copy against the source before returning it. It also holds the version stamp and the shared
 * tolerance used for approximate double comparisons elsewhere.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Static version stamp; every new ModelSetup points its Version field at this one object
        /// until Clone copies it.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 24
        };

        /// <summary>
        /// The tolerance passed to Comparison.AreApproximatelyEqual by FormationSetup and
        /// GeneralDisplaySetup.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

        #region Fields

        public Version Version = CurrentVersion;
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public System.Collections.Generic.List<AlarmSetup> Alarms = new System.Collections.Generic.List<AlarmSetup>();
        public System.Collections.Generic.List<DigitalInputSetup> DigitalInputs = new System.Collections.Generic.List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        /// <summary>
        /// SaveFileName takes part in Equals; CreationVersion, FileTraceability and Version do not.
        /// </summary>
        public string SaveFileName;
        public Version CreationVersion;

        public FileTraceabilitySetup FileTraceability;

        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        #endregion Fields

        #region Methods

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
            
            // Sub-setups and lists are used without null checks, so a null on this side throws;
            // Alarms and DigitalInputs compare in order.
            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) && GeneralDisplay.Equals(other.GeneralDisplay) &&
                Ascan.Equals(other.Ascan) && SoftwareInformation.Equals(other.SoftwareInformation) &&
                HardwareInformation.Equals(other.HardwareInformation) && GroupSetups.Equals(other.GroupSetups) && Alarms.SequenceEqual(other.Alarms) &&
                DigitalInputs.SequenceEqual(other.DigitalInputs) && Specimen.Equals(other.Specimen) && ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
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

        /// <summary>
        /// Serializes the whole tree with XmlSerializer into a StringWriter, so the XML declaration
        /// names utf-16 as the encoding.
        /// </summary>
        public override string ToString()
        {
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(ModelSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// FileTraceability is assigned by reference, so the clone and the source share it; Version
        /// and CreationVersion are copied when set.
        /// </summary>
        public ModelSetup Clone()
        {
            ModelSetup clone = new ModelSetup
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
                FileTraceability = FileTraceability,
                EncoderPresetSetup = EncoderPresetSetup.Clone()
            };

            // A clone that fails the same Equals that callers use raises InvalidOperationException
            // instead of being returned; fields outside Equals are not checked.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }

        #endregion Methods
    }
}
