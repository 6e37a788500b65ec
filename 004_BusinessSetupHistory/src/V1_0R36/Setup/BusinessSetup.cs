/*
 * Root of a version 1.0 R36 setup, written as an XML root element. It gathers the technology,
 * context group, specimen, mechanical, encoding, data area, output and acquisition parts, each
 * created with the setup, and compares them member by member. XmlSerializer produces both the text
 * from ToString and the deep copy from Clone, so only what it writes survives a copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R36.Setup.Conventional;
using BusinessSetupHistory.V1_0R36.Setup.Outputs;
using BusinessSetupHistory.V1_0R36.Setup.Enums;
using BusinessSetupHistory.V1_0R36.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Shared tolerance that the other setup classes pass to Comparison.AreApproximatelyEqual
        /// when they compare doubles.
        /// </summary>
        public const double DoublePrecision = 1e-14;
#pragma warning disable CA2211 // Champs non constants visibles
        public static readonly Version CurrentVersion = new Version{ Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 36};
#pragma warning restore CA2211 // Champs non constants visibles
        public DataStorageType DataStorageType;
        public Version CreationVersion;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// New setups carry CurrentVersion; a deserialized setup takes the value from the XML when
        /// the XML has one.
        /// </summary>
        public Version Version = CurrentVersion;
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();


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

            // Version and CreationVersion are not part of the comparison, so setups that differ
            // only there compare equal. Each member is dereferenced directly, so a null member on
            // this instance throws NullReferenceException, and ContextGroupSetups is compared in
            // order with SequenceEqual, which throws on a null list.
            return ((DataStorageType == other.DataStorageType) 
                && ConventionalTechnology.Equals(other.ConventionalTechnology) 
                && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) 
                && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) 
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) 
                && DataAreaSetup.Equals(other.DataAreaSetup) 
                && SpecimenSetup.Equals(other.SpecimenSetup) 
                && MechanicalSetup.Equals(other.MechanicalSetup) 
                && EncodingSetup.Equals(other.EncodingSetup) 
                && OutputSetup.Equals(other.OutputSetup) 
                && AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup));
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
            // A StringWriter reports UTF-16, so the XML declaration in the returned text says
            // utf-16.
            var memoryStream = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(memoryStream, this);
            return memoryStream.ToString();
        }

        public BusinessSetup Clone()
        {
            StringWriter memoryStream = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(memoryStream, this);
            // The round trip through XML text yields an independent object graph; anything
            // XmlSerializer does not write, such as non-public state, comes back at its
            // constructor default.
            return (BusinessSetup)serializer.Deserialize(new StringReader(memoryStream.ToString()));
        }
    }
}
