/*
 * Root of the serialized setup model. It aggregates version, software, device, cursor, display,
 * A-scan, specimen, encoder preset, traceability and geo-coordinate settings, and ToString renders
 * it as XML. Equals and EqualsWithExclusions share a private core. Equals adds software
 * information and the full display check, while EqualsWithExclusions uses the display check that
 * skips save time. Clone copies each part and then verifies the copy with Equals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R33.Setup
{
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Each new instance's Version field starts as a reference to this same object, with build
        /// number CURRENT_VERSION_SOURCEBUILD.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = CURRENT_VERSION_SOURCEBUILD
        };

        /// <summary>
        /// Shared precision argument for the approximate double comparisons in the setup classes.
        /// </summary>
        public static readonly double DoublePrecision = 1e-14;

        private const int CURRENT_VERSION_SOURCEBUILD = 33;

        public /*RW*/ string SaveFileName;

        public Version CreationVersion;

        public Version Version = CurrentVersion;

        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();

        public /*R*/ List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();

        public /*RW*/ CursorsSetup Cursors = new CursorsSetup();

        public /*RW*/ GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();

        public /*RW*/ AscanSetup Ascan = new AscanSetup();

        public /*RW*/ SpecimenSetup Specimen = new SpecimenSetup();

        public /*RW*/ EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// FileTraceability and GeoCoordinate have no initializer, so they stay null unless set or
        /// deserialized. Neither Equals method compares them, and Clone copies their references.
        /// </summary>
        public FileTraceabilitySetup FileTraceability;

        public GeoCoordinateSetup GeoCoordinate;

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

            // For example, two setups that differ only in GeneralDisplay.SaveDateTime fail here
            // but pass EqualsWithExclusions.
            return this.GeneralDisplay.Equals(other.GeneralDisplay) &&
                   this.SoftwareInformation.Equals(other.SoftwareInformation) &&
                   this.EqualsWithoutExclusions(other);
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

            return this.GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && this.EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Checks cursors, file name, A-scan, specimen, encoder preset and the device list in that
        /// order, returning at the first mismatch. Each member is dereferenced, so these fields
        /// must be non-null on this instance. The version fields are not compared.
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

            if (!this.Cursors.Equals(other.Cursors))
            {
                return false;
            }
            
            if (this.SaveFileName != other.SaveFileName)
            {
                return false;
            }
            
            if (!this.Ascan.Equals(other.Ascan))
            {
                return false;
            }
            
            if (!this.Specimen.Equals(other.Specimen))
            {
                return false;
            }
            
            // The field shares its type's name, so this calls the instance method on the field,
            // which compares only PresetId.
            if (!EncoderPresetSetup.Equals(other.EncoderPresetSetup))
            {
                return false;
            }
            
            if (!Utils.AreListEquals(this.DeviceSetups, other.DeviceSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Builds a new XmlSerializer on each call and writes the whole object graph, so the result
        /// is the full XML document. Serialization errors propagate to the caller.
        /// </summary>
        public override string ToString()
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(ModelSetup));
            serializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Nested setups, versions and the device list are cloned, and strings are shared.
        /// FileTraceability and GeoCoordinate are assigned by reference, so the copy shares those
        /// two objects.
        /// </summary>
        public ModelSetup Clone()
        {
            var modelSetup = new ModelSetup
                                 {
                                     Cursors = this.Cursors.Clone(),
                                     GeneralDisplay = this.GeneralDisplay.Clone(),
                                     Ascan = this.Ascan.Clone(),
                                     SoftwareInformation = this.SoftwareInformation.Clone(),
                                     Specimen = this.Specimen.Clone(),
                                     SaveFileName = this.SaveFileName,
                                     CreationVersion = this.CreationVersion == null ? null : this.CreationVersion.Clone(),
                                     Version = this.Version == null ? null : this.Version.Clone(),
                                     FileTraceability = this.FileTraceability,
                                     GeoCoordinate = this.GeoCoordinate,
                                     EncoderPresetSetup = EncoderPresetSetup.Clone(),
                                     DeviceSetups = Utils.CloneList(DeviceSetups)
                                 };

            // The copy must pass the full Equals, including save time and software information.
            // Otherwise InvalidOperationException is thrown rather than a differing copy being
            // returned.
            if (!this.Equals(modelSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return modelSetup;
        }
    }
}
