/*
 * Root setup that gathers device, specimen, encoding, data area and acquisition settings under one
 * XML root element. Equals compares the parts one after another, the device list in order.
 * ToString writes the whole setup as XML text through XmlSerializer, and Clone reads that same
 * text back into a new instance, so a clone holds only what XmlSerializer writes and reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        #region Constants

        public const double DoublePrecision = 1E-14;

        #endregion

        #region Class members

        public static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 50};

        public DataStorageType DataStorageType;

        public Version Version = new Version(CurrentVersion);

        #region Device setup

        /// <summary>Setups of each device</summary>
        public List<DeviceSetup> DeviceSetups = new List<DeviceSetup>();

        /// <summary>Specimen setup</summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        #endregion

        #region Data area setup

        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        #endregion

        #endregion

        #region Comparison

        /// <summary>
        /// Version is not compared, so two setups that differ only in version are equal; each later
        /// step runs only while all earlier ones held.
        /// </summary>
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            bool ret = DataStorageType == other.DataStorageType;
            // Device setups must match in count and order, so [A, B] against [B, A] is unequal.
            ret = ret && DeviceSetups.SequenceEqual(other.DeviceSetups);
            ret = ret && DataAreaSetup.Equals(other.DataAreaSetup);
            ret = ret && SpecimenSetup.Equals(other.SpecimenSetup);
            // This is the static object.Equals, so two missing encoding setups match, while the
            // other parts are called on this instance's own field.
            ret = ret && Equals(EncodingSetup, other.EncodingSetup);
            ret = ret && AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);

            return ret;
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        /// <summary>
        /// Equality rests on parts with approximate number comparisons, so a constant keeps equal
        /// setups at equal hash codes; all instances share one hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        #region Overrides & Methods

        public override string ToString()
        {
            StringWriter sw = new StringWriter();
            XmlSerializer xs = new XmlSerializer(typeof(BusinessSetup));

            xs.Serialize(sw, this);

            return sw.ToString();
        }

        /// <summary>
        ///     Returns a deep copy of the setup made through XML serialization.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public BusinessSetup Clone()
        {
            // Deserializing starts from a new BusinessSetup whose field initializers run first,
            // and the values read from the XML then replace them.
            StringWriter sw = new StringWriter();
            XmlSerializer xs = new XmlSerializer(typeof(BusinessSetup));

            xs.Serialize(sw, this);

            return (BusinessSetup)xs.Deserialize(new StringReader(sw.ToString()));
        }

        #endregion
    }
}
