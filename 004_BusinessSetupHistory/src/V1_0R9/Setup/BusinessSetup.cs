/*
 * Root of a version 1.0 R9 setup document. It gathers the acquisition rate, the three technology
 * setups, the context groups and the specimen, mechanical, data area and output setups. Two
 * documents are compared field by field, with each part delegating to its own Equals. Text output
 * and copies both go through XmlSerializer: ToString yields the XML of the whole tree, and Clone
 * rebuilds a separate tree from that XML. DoublePrecision is the tolerance the other setup classes
 * pass when they compare doubles approximately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Conventional;
using BusinessSetupHistory.V1_0R9.Setup.Enums;
using BusinessSetupHistory.V1_0R9.Setup.Outputs;
using BusinessSetupHistory.V1_0R9.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod;
using Version = BusinessSetupHistory.V1_0R9.Setup.Version;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual by this class and the other setup
        /// classes. How it is applied is decided inside that method.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Version written into each new document through the Version field initializer: major 1,
        /// minor 0, build type R, build 9.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 9
        };

        public double AcquisitionRate;

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public Version Version = CurrentVersion;

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology =
            new FullMatrixCaptureTechnologySetup();

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public bool InterleaveEnabled;

        public DataStorageType DataStorageType;

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// No initializer, so it stays at its default value until code or XML deserialization sets
        /// it.
        /// </summary>
        public Version CreationVersion;

        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Version and CreationVersion take no part in the comparison, so documents that differ
            // only in those fields are equal. ContextGroupSetups must hold equal groups in the
            // same order.
            return InterleaveEnabled == other.InterleaveEnabled &&
                   DataStorageType == other.DataStorageType &&
                   ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                   PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                   FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   DataAreaSetup.Equals(other.DataAreaSetup) &&
                   SpecimenSetup.Equals(other.SpecimenSetup) &&
                   MechanicalSetup.Equals(other.MechanicalSetup) &&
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

        public override string ToString()
        {
            var str = new StringWriter();
            var writer = new XmlSerializer(typeof(BusinessSetup));

            // Serializes the whole object tree to XML text, so the result changes whenever any
            // serialized field changes.
            writer.Serialize(str, this);
            return str.ToString();
        }

        /// <summary>
        ///     This method produces a deep copy of the class
        /// </summary>
        public BusinessSetup Clone()
        {
            var str = new StringWriter();
            var writer = new XmlSerializer(typeof(BusinessSetup));
            // A round trip through XML: only what XmlSerializer writes reaches the copy, and the
            // deserializer builds new objects for the result.
            writer.Serialize(str, this);
            var reader = new StringReader(str.ToString());
            return (BusinessSetup)writer.Deserialize(reader);
        }
    }
}
