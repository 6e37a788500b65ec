/*
 * Root of a serializable setup tree: it owns one instance each of the technology, specimen,
 * mechanical, encoding, data-area, output and acquisition setups plus a list of context groups,
 * and it compares, prints and copies the whole tree. Equals walks each child's own Equals, so the
 * DoublePrecision tolerance declared here governs the nested comparisons. ToString and Clone both
 * go through XmlSerializer, so only what XML serialization writes survives a clone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R32.Setup.Calibration;
using BusinessSetupHistory.V1_0R32.Setup.Conventional;
using BusinessSetupHistory.V1_0R32.Setup.Enums;
using BusinessSetupHistory.V1_0R32.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R32.Setup.Outputs;
using BusinessSetupHistory.V1_0R32.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R32.Setup
{

    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance that the nested setup classes pass to Comparison.AreApproximatelyEqual when
        /// they compare doubles.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 32
        };

        public DataStorageType DataStorageType;
        public Version CreationVersion;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// New instances start at CurrentVersion. XmlSerializer builds objects with the default
        /// constructor and overwrites only the fields present in the XML, so a document without a
        /// Version element keeps this value.
        /// </summary>
        public Version Version = CurrentVersion;
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        public BusinessSetup()
        {
        }

        public bool Equals(BusinessSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // CreationVersion and Version are not compared, so two setups that differ only in
            // version are equal. Each child field is called directly, so every child on this side
            // must be non-null. Context groups are compared in list order.
            var equal = DataStorageType == other.DataStorageType
                        && ConventionalTechnology.Equals(other.ConventionalTechnology)
                        && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology)
                        && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology)
                        && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups)
                        && DataAreaSetup.Equals(other.DataAreaSetup)
                        && SpecimenSetup.Equals(other.SpecimenSetup)
                        && MechanicalSetup.Equals(other.MechanicalSetup)
                        && EncodingSetup.Equals(other.EncodingSetup)
                        && OutputSetup.Equals(other.OutputSetup)
                        && AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);

            return equal;
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            StringWriter writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Makes a deep copy by writing this tree to an XML string and reading it back, so the copy
        /// and the original share no deserialized objects.
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);

            return (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }
}
