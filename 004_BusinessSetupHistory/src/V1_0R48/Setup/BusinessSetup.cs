/*
 * Defines the XML-serializable root of a V1_0R48 setup, holding device, specimen, encoding, data
 * area and acquisition settings that start as fresh defaults. Equality walks those parts, ToString
 * prints the XML form, and Clone copies the whole tree by serializing and then deserializing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using Version = BusinessSetupHistory.V1_0R48.Setup.Version;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    /// <summary>
    /// Root of a V1_0R48 setup. Every new instance is stamped with CurrentVersion, which is 1.0
    /// R47.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// This is build 48, and each new instance takes this value through the Version field
        /// initializer.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 48,
        };

        /// <summary>
        /// Tolerance passed to approximate double comparisons, as in AngularWeldSectionSetup.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        public Version Version = CurrentVersion;

        public DataStorageType DataStorageType;
        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();
        
        public BusinessSetup()
        {
        }

        public bool Equals(BusinessSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Version is not compared, so setups that differ only in version are equal.
            // DeviceSetups must match item by item in order. On this instance the device list,
            // DataAreaSetup, SpecimenSetup and AcquisitionSettingsSetup must not be null.
            // EncodingSetup goes through the static object.Equals, so two nulls match there.
            return DataStorageType == other.DataStorageType && DeviceSetups.SequenceEqual(other.DeviceSetups)
                                                            && DataAreaSetup.Equals(other.DataAreaSetup)
                                                            && SpecimenSetup.Equals(other.SpecimenSetup)
                                                            && Equals(EncodingSetup, other.EncodingSetup)
                                                            && AcquisitionSettingsSetup.Equals(other
                                                                .AcquisitionSettingsSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        /// <summary>
        /// Because parts compare approximately, a constant keeps equal setups at equal hash codes;
        /// hashed collections then fall back to linear search.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// The copy round-trips through XML text, so the clone is built from new objects and holds
        /// only what XmlSerializer writes.
        /// </summary>
        public BusinessSetup Clone()
        {
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(stringWriter, this);
            var serialized = stringWriter.ToString();
            var stringReader = new StringReader(serialized);
            var obj = xmlSerializer.Deserialize(stringReader);
            var clone = (BusinessSetup)obj;
            return clone;
        }
    }
}
