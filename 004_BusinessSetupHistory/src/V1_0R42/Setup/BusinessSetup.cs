/*
 * Root of a serialized setup document, with the XmlRoot attribute. It gathers the technology,
 * context group, specimen, mechanical, encoding, data area, output and acquisition sections and
 * stamps them with a version. Equality walks each section's own Equals. ToString and Clone both
 * run the whole object graph through XmlSerializer: ToString keeps the XML text, and Clone parses
 * that text back into a new graph.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.Conventional;
using BusinessSetupHistory.V1_0R42.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R42.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BusinessSetupHistory.V1_0R42.Setup.Outputs;
using DataStorageType = BusinessSetupHistory.V1_0R42.Setup.Enums.DataStorageType;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance that the setup classes pass to Comparison.AreApproximatelyEqual when they
        /// compare doubles.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = BusinessSetupHistory.V1_0R42.Setup.Version.BuildType.R, Build = 42 };

        public DataStorageType DataStorageType;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// New instances start with CurrentVersion, which has Major 1, Minor 0, build type R and
        /// build 42.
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
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Most sections are called on this instance's value, so each of them must be non-null
            // here. EncodingSetup goes through static object.Equals and accepts null on either
            // side. Context groups must match pairwise, in list order and with equal counts.
            return this.DataStorageType == other.DataStorageType &&
                this.ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                this.PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                this.FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                this.DataAreaSetup.Equals(other.DataAreaSetup) &&
                this.SpecimenSetup.Equals(other.SpecimenSetup) &&
                this.MechanicalSetup.Equals(other.MechanicalSetup) &&
                Equals(EncodingSetup, other.EncodingSetup) &&
                this.OutputSetup.Equals(other.OutputSetup) &&
                this.AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the XML text of the whole setup, the same text that Clone builds before parsing
        /// it back.
        /// </summary>
        public override string ToString()
        {
            StringWriter stringWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Makes a deep copy by XML round trip. Only what XmlSerializer writes, public fields and
        /// read-write properties, reaches the copy, so any member the serializer skips comes back
        /// with its default value.
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter stringWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);
            return (BusinessSetup)serializer.Deserialize(new StringReader(stringWriter.ToString()));
        }
    }
}
