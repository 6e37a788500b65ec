/*
 * Root of the XML-serialized setup, aggregating cursor, display, A-scan, specimen, encoder preset,
 * device and version data. Both levels of equality share the private EqualsWithoutExclusions
 * check. Equals also requires full display equality, including the save time, and matching
 * software information, while EqualsWithExclusions uses the display comparison without the save
 * time and skips the software information. Clone copies each part and then checks the copy with
 * Equals, throwing if the two differ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version and build of the format this code writes; its ToString gives V1_0R36.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Minoza.Model.Setup.Version.BuildType.R,
            Build = 36
        };

        public string SaveFileName;
        public Version CreationVersion;
        /// <summary>
        /// A new setup references the static CurrentVersion object itself, not a copy; Clone gives
        /// the copy its own Version instance.
        /// </summary>
        public Version Version = CurrentVersion;

        
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
       
       
        public FileTraceabilitySetup FileTraceability;
        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public GeoCoordinateSetup GeoCoordinate;

        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// Passed as the tolerance when GeneralDisplaySetup compares PercentageMode approximately.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14; 

        public ModelSetup()
        {
        }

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

            if (!GeneralDisplay.Equals(other.GeneralDisplay))
            {
                return false;
            }

            if (!SoftwareInformation.Equals(other.SoftwareInformation))
            {
                return false;
            }

            if (!EqualsWithoutExclusions(other))
            {
                return false;
            }

            return true;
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

            if (!GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay))
            {
                return false;
            }

            if (!EqualsWithoutExclusions(other))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Holds the comparisons common to both public equality methods; Version, CreationVersion,
        /// FileTraceability and GeoCoordinate are not compared here or in either caller.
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

            if (SaveFileName != other.SaveFileName)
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

            // Devices are compared in list order, and a null list equals only another null list.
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

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            StringWriter writer = new StringWriter();
            // XmlSerializer writes the public fields, so the string is the setup's full XML form
            // rather than a short label.
            XmlSerializer serializer = new XmlSerializer(typeof(ModelSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// A null CreationVersion stays null in the copy.
        /// </summary>
        public ModelSetup Clone()
        {
            // FileTraceability and GeoCoordinate are assigned by reference, so the copy shares
            // those objects with this setup; the other nested setups are cloned.
            ModelSetup clonedSetup = new ModelSetup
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

            // Equals covers only the compared fields, so this check catches a nested Clone that
            // loses a compared value, but not a difference in Version, CreationVersion,
            // FileTraceability or GeoCoordinate.
            if (!Equals(clonedSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clonedSetup;
        }
    }
}
