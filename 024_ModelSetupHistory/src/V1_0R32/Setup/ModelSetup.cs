/*
 * Root of a saved model setup, holding version stamps, file traceability, location, software
 * information, the device list, and cursor, display, A-scan, specimen and encoder preset settings.
 * The private EqualsWithoutExclusions compares the shared members. Equals adds the full
 * GeneralDisplay and SoftwareInformation checks, and EqualsWithExclusions adds only
 * GeneralDisplay.EqualsWithExclusions. ToString serializes the whole tree to XML, and Clone
 * deep-copies most members, then verifies the copy with Equals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// A single static instance: each new ModelSetup's Version field starts as a reference to
        /// it, while Clone gives the copy its own Version through Version.Clone.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 32
        };

        /// <summary>
        /// The smallest significant difference between doubles. Used to compare doubles for value equality between ModelSetups. 
        /// This helps prevent differences resulting from converting a double to a string and back
        /// </summary>
        public static readonly double DoublePrecision = 1E-14;

        public string SaveFileName;

        /// <summary>
        /// Defaults to CurrentVersion. CreationVersion stays null until it is set.
        /// </summary>
        public Version Version = CurrentVersion;
        /// <summary>
        /// Version, CreationVersion, FileTraceability and GeoCoordinate take no part in any of the
        /// three equality methods.
        /// </summary>
        public Version CreationVersion;

        public FileTraceabilitySetup FileTraceability;

        public GeoCoordinateSetup GeoCoordinate;

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();

        public CursorsSetup Cursors = new CursorsSetup();

        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public AscanSetup Ascan = new AscanSetup();

        public SpecimenSetup Specimen = new SpecimenSetup();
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

            // A GeneralDisplay mismatch, including a different SaveDateTime, ends the comparison
            // before SoftwareInformation or the shared members are checked.
            return GeneralDisplay.Equals(other.GeneralDisplay) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Leaves out SaveDateTime and SoftwareInformation, so two saves of an otherwise identical
        /// setup are equal here but not through Equals.
        /// </summary>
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

            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) &&
                   EqualsWithoutExclusions(other);
        }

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

            if (!Cursors.Equals(other.Cursors))
            { return false; }

            if (SaveFileName != other.SaveFileName)
            { return false; }

            if (!Ascan.Equals(other.Ascan))
            { return false; }

            if (!Specimen.Equals(other.Specimen))
            { return false; }

            if (!EncoderPresetSetup.Equals(other.EncoderPresetSetup))
            { return false; }

            // The device list is compared last, after the single-member checks.
            if (!Utils.AreListEquals(DeviceSetups, other.DeviceSetups))
            {
                return false;
            }
            
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        /// <summary>
        /// A constant hash never contradicts Equals, but it places every ModelSetup in the same
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return 0;
            }
        }

        /// <summary>
        /// Serialize the model setup into an XML string
        /// </summary>
        /// <returns>The serialized string</returns>
        public override string ToString()
        {
            var stringWriter = new StringWriter();
            // A new serializer is built on each call; it writes the public fields and properties
            // of the whole object graph into the StringWriter.
            var xmlSerializer = new XmlSerializer(typeof(ModelSetup));

            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        // produces a deep copy of the ModelSetup object
        public ModelSetup Clone()
        {
            // FileTraceability and GeoCoordinate are assigned by reference, so the copy and the
            // source share those objects. The other nested members are cloned, and Version and
            // CreationVersion stay null when they are null in the source.
            var clone = new ModelSetup()
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                Specimen = Specimen.Clone(),
                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone(),
                FileTraceability = FileTraceability,
                GeoCoordinate = GeoCoordinate,
                EncoderPresetSetup = EncoderPresetSetup.Clone(),
                DeviceSetups = Utils.CloneList(DeviceSetups)
            };

            // Throws when any compared member differs between copy and source, for example when a
            // nested Clone leaves out a field.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
