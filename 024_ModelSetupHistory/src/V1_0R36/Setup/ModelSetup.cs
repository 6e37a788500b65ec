/*
 * Holds the whole saved setup as an XML root object whose nested sections each have their own
 * Equals and Clone. Two comparisons are offered. Equals checks GeneralDisplay and
 * SoftwareInformation and then the private shared checks. EqualsWithExclusions uses
 * GeneralDisplay's own exclusion compare, skips SoftwareInformation, and then runs the same shared
 * checks. Clone copies every section and then uses Equals to confirm the copy matches before
 * returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Formats as V1_0R36 through Version.ToString.
        /// </summary>
        public static readonly Version CurrentVersion = new Version() { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 36 };
        public static readonly double DoublePrecision = 0.00000000000001;

        /// <summary>
        /// A new instance points at the static CurrentVersion object itself, while Clone gives the
        /// copy a separate Version through Version.Clone.
        /// </summary>
        public Version Version = CurrentVersion;
        public string SaveFileName;
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public Version CreationVersion;
        public FileTraceabilitySetup FileTraceability;
        public GeoCoordinateSetup GeoCoordinate;

        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// Version, CreationVersion, FileTraceability and GeoCoordinate take no part in this
        /// comparison, so setups that differ only in those fields compare equal. A null section on
        /// this instance throws a NullReferenceException when its Equals is called.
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
            
            // Test all property that have changed from last version first
            if (!GeneralDisplay.Equals(other.GeneralDisplay))
            {
                return false;
            }

            // Test property for troubleshooting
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
            
            // && short-circuits, so the shared checks run only after the GeneralDisplay exclusion
            // compare passes.
            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Runs the checks that both public comparisons share and returns false at the first
        /// section that differs.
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

            // Model section to test
            if (!Cursors.Equals(other.Cursors))
            {
                return false;
            }

            // String == is an ordinal compare in which two null names count as equal.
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
            // A constant hash stays consistent with Equals, since equal setups always return the
            // same value.
            return 0;
        }

        public override string ToString()
        {
            StringWriter sw = new StringWriter();

            // A new serializer is built on each call, and the whole object graph is written out as
            // XML text.
            XmlSerializer xs = new XmlSerializer(typeof(ModelSetup));
            xs.Serialize(sw, this);
            return sw.ToString();
        }

        public ModelSetup Clone()
        {
            // FileTraceability and GeoCoordinate are assigned as they are, with no Clone call,
            // while the two versions are cloned only when they are non-null.
            var modelSetup = new ModelSetup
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
                DeviceSetups = Utils.CloneList(DeviceSetups),
            };

            // The copy is checked with the full Equals, so any section whose Clone loses a
            // compared value makes this throw InvalidOperationException.
            if (!Equals(modelSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }
            return modelSetup;
        }
    }
}
