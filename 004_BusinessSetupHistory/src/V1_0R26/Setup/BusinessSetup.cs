/*
 * Gathers the parts of a setup under one XML-serialisable root, with nested parts starting as new
 * instances. Equals walks those parts in a fixed order, each through its own equality, and
 * compares AcquisitionRate approximately at DoublePrecision. ToString and Clone both write the
 * instance to XML text with XmlSerializer. Clone then reads that text back to build a separate
 * copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Calibration;
using BusinessSetupHistory.V1_0R26.Setup.Conventional;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using BusinessSetupHistory.V1_0R26.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R26.Setup.Outputs;
using BusinessSetupHistory.V1_0R26.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R26.Setup.TotalFocusingMethod;


namespace BusinessSetupHistory.V1_0R26.Setup
{
    /// <summary>
    /// With no name given, XmlRoot keeps the class name as the root element name.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        public double AcquisitionRate;
        public bool InterleaveEnabled;
        public DataStorageType DataStorageType;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        /// <summary>
        /// Each new instance starts at CurrentVersion. Deserialisation then overwrites it with the
        /// stored value when the XML carries one.
        /// </summary>
        public Version Version = CurrentVersion;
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

            // Version and CreationVersion are not compared, so setups that differ only in version
            // count as equal. The chain stops at the first mismatch. Example: two setups with
            // identical parts but rates 100 and 100.5 differ only at the last check.
            return InterleaveEnabled == other.InterleaveEnabled &&
                DataStorageType == other.DataStorageType &&
                ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                DataAreaSetup.Equals(other.DataAreaSetup) &&
                SpecimenSetup.Equals(other.SpecimenSetup) &&
                MechanicalSetup.Equals(other.MechanicalSetup) &&
                EncodingSetup.Equals(other.EncodingSetup) &&
                OutputSetup.Equals(other.OutputSetup) &&
                Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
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
        /// Shared tolerance, also used by BarSetup and AngularWeldSectionSetup in this namespace.
        /// As a const, it is not serialised.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 26
        };

        public override string ToString()
        {
            var writer = new StringWriter();
            XmlSerializer serialiser = new XmlSerializer(typeof(BusinessSetup));
            serialiser.Serialize(writer, this);
            return writer.ToString();
        }

        public BusinessSetup Clone()
        {
            var writer = new StringWriter();
            XmlSerializer serialiser = new XmlSerializer(typeof(BusinessSetup));
            serialiser.Serialize(writer, this);
            // This is a round trip through XML text, so the result is a new object graph and
            // changing it leaves this instance untouched. Only members that XmlSerializer writes
            // and reads survive.
            return (BusinessSetup)serialiser.Deserialize(new StringReader(writer.ToString()));
        }
    }
}
