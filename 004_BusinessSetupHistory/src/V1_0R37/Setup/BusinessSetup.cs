/*
 * Serves as the XML root of a version 1.0 R37 setup, holding the storage type, the three
 * technology setups, the context groups and the specimen, mechanical, encoding, data-area, output
 * and acquisition sub-setups. Each sub-setup field starts with a new instance, so a
 * default-constructed setup has every part present. Equality is by value across those parts.
 * ToString and Clone both go through XmlSerializer, so only public state that the serializer
 * writes is shown or copied.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Conventional;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BusinessSetupHistory.V1_0R37.Setup.Outputs;
using BusinessSetupHistory.V1_0R37.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R37.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Shared tolerance that the sub-setup classes pass to Comparison.AreApproximatelyEqual
        /// when comparing doubles.
        /// </summary>
        public const double DoublePrecision = 1E-14;

        #region Versions
        /// <summary>
        /// Stamped into new setups through the Version field initializer; Major 1, Minor 0, type R
        /// and build 37 match this namespace.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 37
        };
        #endregion

        #region Public members

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor, and Clone relies on it when
        /// deserializing.
        /// </summary>
        public BusinessSetup()
        {

        }
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Version and CreationVersion are not compared, so setups that differ only in their
            // version stamps are equal. ContextGroupSetups is compared element by element and in
            // order through SequenceEqual, using the default equality of ContextGroupSetup, so the
            // same groups in a different order are unequal.
            return DataStorageType == other.DataStorageType &&
                   ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                   PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                   FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&

                   DataAreaSetup.Equals(other.DataAreaSetup) &&
                   SpecimenSetup.Equals(other.SpecimenSetup) &&
                   MechanicalSetup.Equals(other.MechanicalSetup) &&
                   EncodingSetup.Equals(other.EncodingSetup) &&
                   OutputSetup.Equals(other.OutputSetup) &&
                   AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }
        public override bool Equals(Object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            // Returns the full XML form of the setup rather than a short summary; because the text
            // goes through a StringWriter, its XML declaration names UTF-16 as the encoding.
            var sw = new System.IO.StringWriter();
            var ser = new XmlSerializer(typeof(BusinessSetup));
            ser.Serialize(sw, this);
            return sw.ToString();
        }
        public BusinessSetup Clone()
        {
            // Deep copy by round trip: the setup is written to XML and read back, so the result
            // gets newly created sub-setups and lists, and the stored Version comes back rather
            // than CurrentVersion.
            var sw = new StringWriter();
            var ser = new XmlSerializer(typeof(BusinessSetup));
            ser.Serialize(sw, this);
            return (BusinessSetup)ser.Deserialize(new StringReader(sw.ToString()));
        }

        public DataStorageType DataStorageType;
        public Version CreationVersion;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// New objects start at CurrentVersion; on deserialization a stored Version element
        /// replaces it.
        /// </summary>
        public Version Version = CurrentVersion;
        public System.Collections.Generic.List<V1_0R37.Setup.ContextGroupSetup> ContextGroupSetups = new System.Collections.Generic.List<ContextGroupSetup>();
        public V1_0R37.Setup.DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public V1_0R37.Setup.SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public V1_0R37.Setup.MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public V1_0R37.Setup.EncodingSetup EncodingSetup = new EncodingSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        #endregion
    }
}
