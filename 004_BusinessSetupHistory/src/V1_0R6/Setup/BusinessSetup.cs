/*
 * Root of a versioned acquisition setup tree that is written as an XML root element. It owns the
 * technology setups, the probe groups, and the specimen, mechanical, data area and output
 * sub-setups. Equality walks the tree by calling each child's Equals, so every nested setup class
 * decides how closely its own values must match. The XML serializer produces a text form of the
 * whole tree, and it also makes a deep copy by writing the tree out and reading it back.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R6.Setup.Conventional;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BusinessSetupHistory.V1_0R6.Setup.Outputs;
using BusinessSetupHistory.V1_0R6.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Absolute tolerance that the setup classes in this namespace pass to
        /// Comparison.AreApproximatelyEqual when they compare doubles.
        /// </summary>
        public const double DoublePrecision = 1E-14;
        /// <summary>
        /// Being static, it is not serialized; each new instance takes it as its Version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 6 };

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public double AcquisitionRate;

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public bool InterleaveEnabled;

        public DataStorageType DataStorageType;

        public Version Version = CurrentVersion;
        /// <summary>
        /// Compared in list order, so the same groups in a different order make two setups unequal.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Neither Version nor CreationVersion takes part in Equals, so setups that differ only in
        /// version still compare equal.
        /// </summary>
        public Version CreationVersion;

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

            // Equals is called on this instance's child fields, so those must be non-null on this
            // side; the other side's children are only passed in as arguments. The && chain stops
            // at the first mismatch, and AcquisitionRate is checked last, within DoublePrecision.
            var equals = InterleaveEnabled == other.InterleaveEnabled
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

            return equals;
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
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            // XmlSerializer writes the public fields of the whole tree, so this string grows with
            // every group, context and gate.
            serializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        public BusinessSetup Clone()
        {
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);
            // The copy holds only what XmlSerializer writes (public read/write fields and
            // properties), and it shares no object with this instance.
            return (BusinessSetup)serializer.Deserialize(new StringReader(stringWriter.ToString()));
        }
    }
}
