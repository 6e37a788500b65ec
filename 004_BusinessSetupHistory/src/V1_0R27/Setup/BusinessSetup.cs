/*
 * Root of the serialized setup, aggregating technology, context group, specimen, mechanical,
 * encoding, data area and output settings. Equals walks these parts in turn and compares
 * AcquisitionRate within DoublePrecision. ToString and Clone both run the object through
 * XmlSerializer. ToString returns the XML text, and Clone reads that text back into a new,
 * separate object graph.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Alarm;
using BusinessSetupHistory.V1_0R27.Setup.Calibration;
using BusinessSetupHistory.V1_0R27.Setup.Conventional;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using BusinessSetupHistory.V1_0R27.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R27.Setup.Outputs;
using BusinessSetupHistory.V1_0R27.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// With no arguments, the root element takes the class name.
    /// </summary>
    [XmlRoot()]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        public double AcquisitionRate;
        public bool InterleaveEnabled;
        public DataStorageType DataStorageType;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        public Version CreationVersion;
        /// <summary>
        /// New instances are stamped with CurrentVersion. As a static field it is initialized
        /// before any instance initializer runs, and a deserialized document that carries a Version
        /// replaces it.
        /// </summary>
        public Version Version = CurrentVersion;

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();

        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 27
        };

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when reading
        /// XML, which Clone depends on.
        /// </summary>
        public BusinessSetup() { }

        public bool Equals(BusinessSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // CreationVersion and Version are not compared. Each sub-setup's Equals is called on
            // this instance's field, so those fields must be non-null here.
            return
                InterleaveEnabled == other.InterleaveEnabled &&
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

        public override bool Equals(object other) => Equals(other as BusinessSetup);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString()
        {
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        public BusinessSetup Clone()
        {
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            // Serializing and then deserializing yields a deep copy of what XmlSerializer writes;
            // members it does not write come back at their initializer values.
            return (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual for double fields here and in other
        /// setup classes such as BarSetup and AngularWeldSectionSetup.
        /// </summary>
        public const double DoublePrecision = 1e-14;
    }
}
