/*
 * Forms the root of a whole setup tree that is serialized as XML. It holds the three technology
 * blocks, the context groups, the specimen, the mechanical, data-area and output parts, and the
 * acquisition settings. Equals walks this tree and calls each child type's Equals in turn.
 * DoublePrecision is the tolerance that those child comparisons share. ToString and Clone both run
 * the complete tree through XmlSerializer, so only the members that XmlSerializer writes appear in
 * the text or survive the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Calibration;
using BusinessSetupHistory.V1_0R10.Setup.Conventional;
using BusinessSetupHistory.V1_0R10.Setup.Enums;
using BusinessSetupHistory.V1_0R10.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R10.Setup.Outputs;
using BusinessSetupHistory.V1_0R10.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Shows the format version these types describe as 1.0, type R, build 10. Each new
        /// instance starts with this value in Version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
            {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 10};

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public Version Version = CurrentVersion;
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Sets the absolute tolerance for approximate double comparisons across this namespace.
        /// For example, two acquisition rates that differ by 1e-15 are treated as equal.
        /// </summary>
        public const double DoublePrecision = 1.0e-14;

        public double AcquisitionRate;
        public bool InterleaveEnabled;
        public DataStorageType DataStorageType;

        public Version CreationVersion;

        public bool Equals(BusinessSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Version and CreationVersion are not compared, so two setups that differ only in
            // those fields are equal. ContextGroupSetups are compared in list order, so the same
            // groups in another order make the setups unequal.
            return InterleaveEnabled == other.InterleaveEnabled
                    && DataStorageType == other.DataStorageType
                    && ConventionalTechnology.Equals(other.ConventionalTechnology)
                    && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology)
                    && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology)
                    && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups)
                    && DataAreaSetup.Equals(other.DataAreaSetup)
                    && SpecimenSetup.Equals(other.SpecimenSetup)
                    && MechanicalSetup.Equals(other.MechanicalSetup)
                    && OutputSetup.Equals(other.OutputSetup)
                    && Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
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
            // Builds a new XmlSerializer on each call and writes the full tree into an in-memory
            // string. The cost of this grows with the size of the setup.
            using (var stringWriter = new StringWriter())
            {
                var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
                xmlSerializer.Serialize(stringWriter, this);

                var representation = stringWriter.ToString();

                return representation;
            }
        }

        public BusinessSetup Clone()
        {
            // Makes a deep copy by serializing to XML text and reading that text back. Fields that
            // XmlSerializer skips, such as non-public members, are left at the defaults the
            // constructor sets.
            using (var stringWriter = new StringWriter())
            {
                var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));

                xmlSerializer.Serialize(stringWriter, this);

                return (BusinessSetup)xmlSerializer.Deserialize(new StringReader(stringWriter.ToString()));
            }
        }
    }
}
