/*
 * Serves as the root of a whole setup that is read and written as XML, gathering display, cursor,
 * A-scan, group, alarm, input, specimen, technology and encoder settings. Equals compares nearly
 * everything. EqualsWithExclusions swaps in GeneralDisplay's own EqualsWithExclusions and drops
 * software and hardware information. Both share EqualsWithoutExclusions for the remaining fields.
 * Clone copies each child through its Clone method and then checks the copy with Equals, so any
 * disagreement between a child's Clone and its Equals surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R25.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Version stamp of this setup model (major 1, minor 0, type R, build 25); new instances
        /// start with it in Version.
        /// </summary>
        public readonly static Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 25
        };

        public readonly static double DoublePrecision = 0.00000000000001;

        public Version Version = CurrentVersion;

        public string SaveFileName;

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

        /// <summary>
        /// FileTraceability, CreationVersion and GeoCoordinate have no default and may be null;
        /// Clone handles a null CreationVersion or Version explicitly.
        /// </summary>
        public FileTraceabilitySetup FileTraceability;

        public Version CreationVersion;

        public GeoCoordinateSetup GeoCoordinate;

        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        #region IEquatable
        public bool Equals(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Version, CreationVersion, FileTraceability and GeoCoordinate are not part of
            // equality, so setups that differ only in those fields still compare equal.
            return GeneralDisplay.Equals(other.GeneralDisplay) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   EqualsWithoutExclusions(other);
        }

        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Software and hardware information are left out here, and GeneralDisplay is compared
            // with its EqualsWithExclusions instead of its full Equals.
            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) &&
                   EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Shared tail of both public comparisons; it requires every child field to be non-null
        /// because it calls Equals and SequenceEqual on them directly.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Alarms and DigitalInputs are compared in list order.
            return this.SaveFileName == other.SaveFileName &&
                   this.Cursors.Equals(other.Cursors) &&
                   this.Ascan.Equals(other.Ascan) &&
                   this.GroupSetups.Equals(other.GroupSetups) &&
                   this.Alarms.SequenceEqual(other.Alarms) &&
                   this.DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   this.Specimen.Equals(other.Specimen) &&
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

        /// <summary>
        /// Returns the whole setup tree as an XML document string produced by XmlSerializer, which
        /// writes public fields and properties.
        /// </summary>
        public override string ToString()
        {
            var setupStringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(ModelSetup));

            serializer.Serialize(setupStringWriter, this);
            return setupStringWriter.ToString();
        }
        #endregion

        public ModelSetup Clone()
        {
            // FileTraceability and GeoCoordinate are assigned by reference, so the clone shares
            // those objects with the source; the other children go through their own Clone
            // methods.
            var clonedSetup = new ModelSetup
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
                FileTraceability = this.FileTraceability,
                GeoCoordinate = this.GeoCoordinate,
                EncoderPresetSetup = this.EncoderPresetSetup.Clone()
            };

            // Compares the fresh copy with Equals(ModelSetup) and throws InvalidOperationException
            // instead of returning a copy that compares unequal. Fields outside Equals, such as
            // Version, are not covered by this check.
            if (!Equals(clonedSetup))
            {
                throw new System.InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clonedSetup;
        }
    }
}
