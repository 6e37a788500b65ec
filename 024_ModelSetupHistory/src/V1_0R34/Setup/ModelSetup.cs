using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;
using static ModelSetupHistory.V1_0R34.Setup.Version;


namespace ModelSetupHistory.V1_0R34.Setup
{
    [XmlRoot]
    public class ModelSetup : System.IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version this model class belongs to. ToString gives "V1_0R34".
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = BuildType.R,
            Build = 34
        };

        /// <summary>
        /// By default this holds the same Version instance as CurrentVersion, not a copy.
        /// </summary>
        public Version Version = CurrentVersion;

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();

        public CursorsSetup Cursors = new CursorsSetup();

        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public AscanSetup Ascan = new AscanSetup();

        public SpecimenSetup Specimen = new SpecimenSetup();

        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        public string SaveFileName;

        public Version CreationVersion;

        public FileTraceabilitySetup FileTraceability;

        public GeoCoordinateSetup GeoCoordinate;


        public static readonly double DoublePrecision = 0.00000000000001;

        /// <summary>
        /// Strict comparison: the full GeneralDisplay and SoftwareInformation, plus all the fields
        /// shared with EqualsWithExclusions.
        /// </summary>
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

            return GeneralDisplay.Equals(other.GeneralDisplay) && SoftwareInformation.Equals(other.SoftwareInformation) && EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Looser comparison: SoftwareInformation is skipped and GeneralDisplay uses its own
        /// exclusion rules.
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

            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Shared part of both comparisons. Version, CreationVersion, FileTraceability and
        /// GeoCoordinate take no part in either one.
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
            if (!Cursors.Equals(other.Cursors))
            {
                return false;
            }
            if (this.SaveFileName != other.SaveFileName)
            {
                return false;
            }
            if (!Ascan.Equals(other.Ascan))
            {
                return false;
            }
            if (!Specimen.Equals(other.Specimen))
            {
                return false;
            }
            if (!EncoderPresetSetup.Equals(other.EncoderPresetSetup))
            {
                return false;
            }
            // Two null device lists count as equal. Otherwise the lists must match element by
            // element in the same order.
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
        /// A constant hash puts all instances in one bucket, which stays consistent with any Equals
        /// result.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Writes the whole setup as XML through XmlSerializer. Only public fields and properties
        /// are written.
        /// </summary>
        public override string ToString()
        {
            StringWriter stringWriter = new StringWriter();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModelSetup));

            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// DeviceSetup must implement ICloneable, because Utils.CloneList requires it.
        /// </summary>
        public ModelSetup Clone()
        {
            var cloned = new ModelSetup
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

            // Checks the copy with strict Equals, so a Clone that misses a compared field throws
            // instead of returning a different setup.
            if (!Equals(cloned))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return cloned;
        }
    }
}
