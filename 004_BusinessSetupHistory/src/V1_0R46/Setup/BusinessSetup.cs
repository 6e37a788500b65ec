/*
 * Root of the setup tree, written as the XML root element: it carries the format version, the data
 * storage type, the list of devices and the specimen, encoding, data area and acquisition
 * settings. Equality walks down into each child's own Equals. ToString and Clone both run
 * XmlSerializer over the whole tree, so every type reachable from here has to be serializable by
 * XmlSerializer for those calls to succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Define a default threshold on comparison of doubles
        /// </summary>
        public const double DoublePrecision = 1e-14;
        
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 46
        };

        /// <summary>
        /// Each new instance starts at CurrentVersion. Version is not part of equality, so setups
        /// that carry different versions can still compare equal.
        /// </summary>
        public Version Version = CurrentVersion;
        public DataStorageType DataStorageType;
        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build the object when it
        /// deserializes, as Clone does.
        /// </summary>
        public BusinessSetup()
        {
        }

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // The devices are compared in order with SequenceEqual, so the same devices listed in
            // another order are unequal. EncodingSetup goes through the static object.Equals,
            // which accepts null on both sides. The other children are compared through their own
            // instance Equals.
            return DataStorageType == other.DataStorageType &&
                   DeviceSetups.SequenceEqual(other.DeviceSetups) &&
                   DataAreaSetup.Equals(other.DataAreaSetup) &&
                   SpecimenSetup.Equals(other.SpecimenSetup) &&
                   Equals(EncodingSetup, other.EncodingSetup) &&
                   AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        public override bool Equals(object other)
        {
            var p = other as BusinessSetup;
            return Equals(p);
        }

        /// <summary>
        /// A constant hash keeps equal setups on equal hash codes even though the children compare
        /// doubles approximately.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Serialize this object to an xml string
        /// </summary>
        public override string ToString()
        {
            StringWriter intermediateStream = new StringWriter();
            XmlSerializer s = new XmlSerializer(typeof(BusinessSetup));

            s.Serialize(intermediateStream, this);

            return intermediateStream.ToString();
        }
        
        /// <summary>
        /// Serialize and deserialize this object to create a clone
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter intermediateStream = new StringWriter();
            XmlSerializer s = new XmlSerializer(typeof(BusinessSetup));

            s.Serialize(intermediateStream, this);

            // Reading the serialized text back builds new objects throughout, so the clone shares
            // no child object with the original.
            var reader = new StringReader(intermediateStream.ToString());
            return (BusinessSetup)s.Deserialize(reader);
        }
    }
}
