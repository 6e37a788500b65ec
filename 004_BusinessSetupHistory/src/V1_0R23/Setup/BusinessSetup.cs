/*
 * Root of a V1_0R23 setup, holding the acquisition settings, the three technology setups, the
 * context groups, specimen, mechanics, encoding, data area and outputs, each created up front by a
 * field initializer. XmlSerializer turns the whole object into text for ToString, and a
 * serialize-then-deserialize round trip gives a deep copy for Clone. Equals compares field by
 * field and is approximate only for AcquisitionRate.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        public const double DoublePrecision = 1e-14;

        public double AcquisitionRate;
        public bool InterleaveEnabled;

        public Enums.DataStorageType DataStorageType;
        public Version CreationVersion;

        public Conventional.ConventionalTechnologySetup ConventionalTechnology = new Conventional.ConventionalTechnologySetup();
        public PhasedArray.PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArray.PhasedArrayTechnologySetup();
        public TotalFocusingMethod.FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new TotalFocusingMethod.FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// Static readonly fields are set before any instance exists, so CurrentVersion is ready
        /// here even though it is declared below. XmlSerializer runs this initializer too, so XML
        /// that lacks a Version element reads back as the current version.
        /// </summary>
        public Version Version = CurrentVersion;

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public Outputs.OutputSetup OutputSetup = new Outputs.OutputSetup();

        public BusinessSetup()
        {
        }

        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Version and CreationVersion are left out, so setups that differ only there compare
            // equal. ContextGroupSetups must match in count and order. The member setups on this
            // side must be non-null, as their initializers make them, or the calls throw.
            return InterleaveEnabled == other.InterleaveEnabled
                && DataStorageType == other.DataStorageType
                && ConventionalTechnology.Equals(other.ConventionalTechnology)
                && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology)
                && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology)
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups)

                && DataAreaSetup.Equals(other.DataAreaSetup)

                && SpecimenSetup.Equals(other.SpecimenSetup)
                && MechanicalSetup.Equals(other.MechanicalSetup)
                && EncodingSetup.Equals(other.EncodingSetup)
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
            var stringwriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringwriter, this);
            return stringwriter.ToString();
        }

        /// <summary>
        /// Only what XmlSerializer writes survives the copy, meaning public read-write fields and
        /// properties; the result is built fresh from text and shares no object references with
        /// this one.
        /// </summary>
        public BusinessSetup Clone()
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);
            return (BusinessSetup)serializer.Deserialize(new StringReader(stringWriter.ToString()));
        }

        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 23 };
    }
}
