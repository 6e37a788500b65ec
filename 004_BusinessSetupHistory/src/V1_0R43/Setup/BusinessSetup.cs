/*
 * Top-level setup for this format version, holding the storage type, the three technology setups,
 * the context groups and the specimen, mechanical, encoding, data area, output and acquisition
 * sections, each created non-null by default. Equality walks every section through that section's
 * own Equals. XmlSerializer turns the whole tree into XML text for ToString, and Clone serializes
 * and then deserializes it to build a separate copy. The version stamp defaults to the 1.0 R43
 * constant and is written by serialization, but it takes no part in the comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Extensions;
using BusinessSetupHistory.V1_0R43.Setup.Conventional;
using BusinessSetupHistory.V1_0R43.Setup.Outputs;
using BusinessSetupHistory.V1_0R43.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod;
using Version = BusinessSetupHistory.V1_0R43.Setup.Version;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        #region Fields

        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// New setups are stamped with this value, so a freshly built BusinessSetup reports major
        /// 1, minor 0, build type R, build 43 until something overwrites Version.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 43 };

        #endregion

        #region Public Attributes

        public Enums.DataStorageType DataStorageType;

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public Version Version = CurrentVersion;

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        #endregion

        #region Equals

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

            // Sections are compared in this order and the chain stops at the first mismatch.
            // EncodingSetup goes through static object.Equals, so a null on either side is
            // handled, while the other sections call Equals on this instance's member.
            // ContextGroupSetups must hold equal groups in the same order for SequenceEqual to
            // pass.
            return DataStorageType == other.DataStorageType &&
                   ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                   PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                   FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   DataAreaSetup.Equals(other.DataAreaSetup) &&
                   SpecimenSetup.Equals(other.SpecimenSetup) &&
                   MechanicalSetup.Equals(other.MechanicalSetup) &&
                   Equals(EncodingSetup, other.EncodingSetup) &&
                   OutputSetup.Equals(other.OutputSetup) &&
                   AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Equals

        public override string ToString()
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Deep copy by XML round trip: only what XmlSerializer writes (public read/write fields
        /// and properties) reaches the copy, and deserialization starts from a new instance whose
        /// field initializers run before the XML values are applied.
        /// </summary>
        public BusinessSetup Clone()
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);

            return (BusinessSetup)serializer.Deserialize(new StringReader(stringWriter.ToString()));
        }
    }
}
