/*
 * Serves as the XML root of a saved model, whose public fields hold the display, software,
 * hardware, group, alarm, specimen and technology setups. Most parts start with fresh defaults
 * from their field initialisers, while FileTraceability, GeoCoordinate and CreationVersion start
 * null. Equals compares every part except Version, CreationVersion, FileTraceability and
 * GeoCoordinate. EqualsWithExclusions also drops SoftwareInformation and HardwareInformation and
 * uses GeneralDisplay's relaxed comparison. Clone builds the copy part by part and then asserts it
 * with Equals, so any nested Clone or Equals that disagree surfaces as an exception; ToString
 * renders the whole tree through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    [XmlRoot]
    public class ModelSetup : System.IEquatable<ModelSetup>
    {
        /// <summary>
        /// The Version field initialiser stamps this onto every new instance: Major 1, Minor 0,
        /// build type R, Build 27.
        /// </summary>
        public readonly static Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 27
        };

        public string SaveFileName;

        /// <summary>
        /// Initialised to the static CurrentVersion object itself, so a new instance refers to it
        /// until Version is replaced. Clone assigns Version.Clone() instead.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Creation version will contain the Semantic Versioning number of
        /// the creating model.  This version should be compatable with the
        /// REMOTE_VERSION_STRING_FORMAT string format.
        /// </summary>
        public Version CreationVersion;
       
        public FileTraceabilitySetup FileTraceability;

        public CursorsSetup Cursors = new CursorsSetup();

        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public AscanSetup Ascan = new AscanSetup();

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();

        public GroupsSetup GroupSetups = new GroupsSetup();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();

        public SpecimenSetup Specimen = new SpecimenSetup();
       
        public GeoCoordinateSetup GeoCoordinate;

        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();

        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// Precision used in Equals method for double values.
        /// </summary>
        public static readonly double DoublePrecision = 1.0e-14;

        /// <summary>
        /// Compares GeneralDisplay, SoftwareInformation and HardwareInformation first, then the
        /// shared remainder. Fields of this instance are dereferenced without null checks, so they
        /// must all be non-null.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return this.GeneralDisplay.Equals(other.GeneralDisplay) &&
                   this.SoftwareInformation.Equals(other.SoftwareInformation) &&
                   this.HardwareInformation.Equals(other.HardwareInformation) &&
                   this.EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Equal comparison with minor exclusions (e.g. File traceability setups are to be excluded in case of a remote save).
        /// </summary>
        /// <param name="other">Model to/with which current model is to be compared.</param>
        /// <returns>boolean comparison result.</returns>
        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Unlike Equals, this does not compare SoftwareInformation or HardwareInformation, and
            // GeneralDisplay goes through its own EqualsWithExclusions.
            return this.GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && 
                this.EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Shared tail of both public comparisons. Its null and reference checks repeat the
        /// callers' checks, so it gives the same answer when called on its own.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // SaveFileName uses ordinal string equality. Alarms and DigitalInputs must match
            // element by element in the same order.
            return this.SaveFileName == other.SaveFileName &&
                   this.Cursors.Equals(other.Cursors) &&
                   this.Ascan.Equals(other.Ascan) &&
                   this.GroupSetups.Equals(other.GroupSetups) &&
                   this.Alarms.SequenceEqual(other.Alarms) &&
                   this.DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   Specimen.Equals(other.Specimen) &&
                   this.ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   this.EncoderPresetSetup.Equals(other.EncoderPresetSetup) &&
                   this.PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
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
            // XmlSerializer writes every public field of the tree. With a StringWriter the XML
            // declaration names UTF-16 encoding, and a new serializer is built on each call.
            var writer    = new StringWriter();
            var ser       = new XmlSerializer(typeof(ModelSetup));
            ser.Serialize(writer, this);
            return writer.ToString();
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public ModelSetup Clone()
        {
            // Every part that Equals compares is cloned through its own Clone and must be non-null
            // here. SaveFileName, FileTraceability and GeoCoordinate are assigned without a Clone
            // call.
            var cloned = new ModelSetup
            {
                Cursors                        = this.Cursors.Clone(),
                GeneralDisplay                 = this.GeneralDisplay.Clone(),
                Ascan                          = this.Ascan.Clone(),
                SoftwareInformation            = this.SoftwareInformation.Clone(),
                HardwareInformation            = this.HardwareInformation.Clone(),
                GroupSetups                    = this.GroupSetups.Clone(),
                Alarms                         = this.Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs                  = this.DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen                       = this.Specimen.Clone(),
                ConventionalTechnologySetup    = this.ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup     = this.PhasedArrayTechnologySetup.Clone(),
                SaveFileName                   = this.SaveFileName,
                CreationVersion                = this.CreationVersion == null ? null : this.CreationVersion.Clone(),
                Version                        = this.Version == null ? null : this.Version.Clone(),
                FileTraceability               = this.FileTraceability,
                GeoCoordinate                  = this.GeoCoordinate,
                EncoderPresetSetup             = this.EncoderPresetSetup.Clone()
            };
            
            // If a nested Clone drops or alters a compared value, this throws instead of returning
            // a copy that differs. Fields outside Equals, such as Version and GeoCoordinate, are
            // not covered by this check.
            if (!this.Equals(cloned))
                throw new InvalidOperationException("Cloned setup is not equal to original.");

            return cloned;
        }
    }
};
