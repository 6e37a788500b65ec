/*
 * Is the XML root for a whole setup, aggregating the software, device, cursor, display, A-scan,
 * specimen and encoder preset sections with file name, versions and traceability data. Equals
 * compares the display section fully plus the software information. EqualsWithExclusions skips the
 * display save time and the software information. Both end with EqualsWithoutExclusions, and Clone
 * refuses to return a copy that Equals rejects.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using static ModelSetupHistory.V1_0R35.Setup.Utils;

namespace ModelSetupHistory.V1_0R35.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Describes version 1.0 R35; every new ModelSetup starts with Version set to this value.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 35 };
        public string SaveFileName;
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

        public Version Version = CurrentVersion;

        public ModelSetup() { }


        #region EqualityComparison

        /// <summary>
        /// Tolerance of 1e-14 that GeneralDisplaySetup uses when comparing PercentageMode.
        /// </summary>
        public static readonly double DoublePrecision = 0.00000000000001;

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
            // GeneralDisplay.Equals includes SaveDateTime, so two saves of otherwise identical
            // setups are unequal here.
            return GeneralDisplay.Equals(other.GeneralDisplay)
                && SoftwareInformation.Equals(other.SoftwareInformation)
                && EqualsWithoutExclusions(other);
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

            // Leaves out GeneralDisplay.SaveDateTime and SoftwareInformation, so the same setup
            // saved twice at different times still matches.
            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && EqualsWithoutExclusions(other);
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

            // Sections are checked one at a time and the method returns at the first mismatch.
            // CreationVersion, Version, FileTraceability and GeoCoordinate are never compared, so
            // they can differ between equal setups.
            if (!Cursors.Equals(other.Cursors))
            {
                return false;
            }
            if (SaveFileName != other.SaveFileName) { return false; }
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
            if (!AreListEquals(DeviceSetups, other.DeviceSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        #region Overriden methods

        public override string ToString()
        {
            // Writes the whole object graph as XML text; a member type XmlSerializer cannot handle
            // makes it throw InvalidOperationException.
            StringWriter writer = new StringWriter();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModelSetup));

            xmlSerializer.Serialize(writer, this);
            return writer.ToString();
        }
        #endregion

        /// <summary>
        /// Deep copy, verified afterwards with full Equals.
        /// </summary>
        public ModelSetup Clone()
        {
            // GeoCoordinate is assigned rather than cloned, so the copy shares that object with
            // the original, and FileTraceability is assigned the same way. The null checks keep a
            // missing CreationVersion or Version null.
            var clone = new ModelSetup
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

            // Resolves to Equals(ModelSetup), the strict comparison, so a copy that drops or
            // alters any compared value, SaveDateTime included, throws instead of being returned.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }
}
