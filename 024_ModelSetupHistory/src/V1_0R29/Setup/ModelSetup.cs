/*
 * Holds the full serializable setup tree for one model at setup version 1.0 R29, and gives it
 * value equality, deep cloning and an XML text form. Equals compares display, software and
 * hardware information, then the field set that EqualsWithoutExclusions checks.
 * EqualsWithExclusions uses GeneralDisplay.EqualsWithExclusions instead and skips software and
 * hardware information. Clone builds a new instance from each child's own Clone and then checks
 * the copy with Equals, so each child type's Clone and Equals must agree field for field.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Default for the Version field, so a newly created setup prints as V1_0R29 through
        /// Version.ToString (Major 1, Minor 0, Type R, Build 29).
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 29
        };

        public static readonly double DoublePrecision = 0.00000000000001;

        public string SaveFileName;
        /// <summary>
        /// Starts null, unlike Version, and Clone keeps a null as null. Neither CreationVersion nor
        /// Version takes part in any equality method here.
        /// </summary>
        public Version CreationVersion;
        /// <summary>
        /// FileTraceability and GeoCoordinate start null and are not compared by any equality
        /// method here. Clone assigns them directly instead of calling a Clone on them.
        /// </summary>
        public FileTraceabilitySetup FileTraceability;
        public GeoCoordinateSetup GeoCoordinate;
        public Version Version = CurrentVersion;
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        /// <summary>
        /// Compared in order with SequenceEqual, so the same alarms in another order make two
        /// setups unequal.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();
        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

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

            // Full equality adds the display, software and hardware checks to the field set in
            // EqualsWithoutExclusions.
            return GeneralDisplay.Equals(other.GeneralDisplay) && SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) && EqualsWithoutExclusions(other);
        }

        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Looser equality: the display is compared through its own EqualsWithExclusions, and
            // SoftwareInformation and HardwareInformation are not compared at all.
            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Both public equality methods use this field set. SaveFileName uses ordinal string
        /// equality. Every child field on this instance must be non-null, because each child's
        /// Equals is called on it directly.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return SaveFileName == other.SaveFileName && Cursors.Equals(other.Cursors) &&
                   Ascan.Equals(other.Ascan) && GroupSetups.Equals(other.GroupSetups) &&
                   Alarms.SequenceEqual(other.Alarms) && DigitalInputs.SequenceEqual(other.DigitalInputs) && Specimen.Equals(other.Specimen) &&
                   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   EncoderPresetSetup.Equals(other.EncoderPresetSetup) &&
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            // Any argument that is not a ModelSetup becomes null through as, so it compares
            // unequal.
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // A new XmlSerializer is built on every call. The text lists the public fields,
            // including those that equality leaves out.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModelSetup));
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();

            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        public ModelSetup Clone()
        {
            // Each child is copied through its own Clone, and the Alarms and DigitalInputs lists
            // are rebuilt element by element.
            ModelSetup clonedSetup = new ModelSetup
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
                GeoCoordinate = GeoCoordinate,
                EncoderPresetSetup = EncoderPresetSetup.Clone(),
            };

            // Self-check: the copy must pass the full Equals. A child Clone that drops or changes
            // a compared field therefore makes Clone throw instead of returning the copy.
            if (!Equals(clonedSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clonedSetup;
        }
    }
}
