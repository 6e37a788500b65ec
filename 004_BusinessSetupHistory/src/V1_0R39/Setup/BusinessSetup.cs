/*
 * Forms the root of a setup tree that is serialized with XmlSerializer. It owns the technology,
 * specimen, mechanical, encoding, data-area, output and acquisition sub-setups plus a list of
 * context groups. The constructor fills every sub-setup with a fresh object and stamps the current
 * version. Equality passes each sub-setup to its own Equals and compares the context groups in
 * order, while ToString and Clone both serialize the whole tree to XML. DoublePrecision is the
 * shared tolerance the other setup classes pass to their approximate comparisons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Calibration;
using BusinessSetupHistory.V1_0R39.Setup.Conventional;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BusinessSetupHistory.V1_0R39.Setup.Outputs;
using BusinessSetupHistory.V1_0R39.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod;
using Version = BusinessSetupHistory.V1_0R39.Setup.Version;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Passed as the tolerance argument to Comparison.AreApproximatelyEqual by many setup
        /// classes. Some comparisons pass a different tolerance or none.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 39
        };

        public DataStorageType DataStorageType;
        public List<ContextGroupSetup> ContextGroupSetups;
        public Version CreationVersion;
        public Version Version;
        public ConventionalTechnologySetup ConventionalTechnology;
        public PhasedArrayTechnologySetup PhasedArrayTechnology;
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology;
        public SpecimenSetup SpecimenSetup;
        public MechanicalSetup MechanicalSetup;
        public EncodingSetup EncodingSetup;
        public DataAreaSetup DataAreaSetup;
        public OutputSetup OutputSetup;
        public AcquisitionSettingsSetup AcquisitionSettingsSetup;

        /// <summary>
        /// Every sub-setup starts as a new object, so a freshly built setup can be compared without
        /// null checks on its own side. CreationVersion is left unset.
        /// </summary>
        public BusinessSetup()
        {
            ContextGroupSetups = new List<ContextGroupSetup>();
            ConventionalTechnology = new ConventionalTechnologySetup();
            PhasedArrayTechnology = new PhasedArrayTechnologySetup();
            FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
            SpecimenSetup = new SpecimenSetup();
            MechanicalSetup = new MechanicalSetup();
            EncodingSetup = new EncodingSetup();
            DataAreaSetup = new DataAreaSetup();
            OutputSetup = new OutputSetup();
            AcquisitionSettingsSetup = new AcquisitionSettingsSetup();
            Version = CurrentVersion;
        }

        /// <summary>
        /// CreationVersion and Version are not compared, so setups that differ only in version are
        /// equal. Context groups must match in count and order through SequenceEqual.
        /// </summary>
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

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

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the full XML serialization of the setup, which is the same text Clone parses
        /// back.
        /// </summary>
        public override string ToString()
        {
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Makes a deep copy by serializing to an XML string and reading it back, so the copy is
        /// built from new objects. Only state that XmlSerializer writes out, such as public fields,
        /// survives the round trip.
        /// </summary>
        public BusinessSetup Clone()
        {
            var sw = new StringWriter();
            var xs = new XmlSerializer(typeof(BusinessSetup));
            xs.Serialize(sw, this);
            var businessSetup = (BusinessSetup)xs.Deserialize(new StringReader(sw.ToString()));
            return businessSetup;
        }
    }
}
