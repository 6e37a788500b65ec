/*
 * Root of a 1.0 R21 inspection setup. It owns the technology, context group, specimen, mechanical,
 * encoding, data area and output sections, plus the acquisition settings. Equals walks every
 * section in turn, ToString writes the whole tree as XML with XmlSerializer, and Clone reads that
 * XML back to get a deep copy. Each section field starts with a fresh instance, which Equals
 * relies on because it calls their Equals directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R21.Setup.Calibration;
using BusinessSetupHistory.V1_0R21.Setup.Conventional;
using BusinessSetupHistory.V1_0R21.Setup.Enums;
using BusinessSetupHistory.V1_0R21.Setup.Outputs;
using BusinessSetupHistory.V1_0R21.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R21.Setup.TotalFocusingMethod;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance shared by the approximate double comparisons in this version's setup classes,
        /// such as bar and weld section.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Version stamped on each new setup through the default value of the Version field.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 21
        };

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        public Version Version = CurrentVersion;
        /// <summary>
        /// Order matters, because equality compares the lists element by element with
        /// SequenceEqual.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public EncodingSetup EncodingSetup = new EncodingSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public double AcquisitionRate;
        public bool InterleaveEnabled;
        public DataStorageType DataStorageType;


		public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

			// Version and CreationVersion take no part in equality. A null section field on this
			// instance would throw here, since each section's Equals is called as an instance
			// method.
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

		/// <summary>
		/// Public, so XmlSerializer writes it and Clone carries it over.
		/// </summary>
		public Version CreationVersion;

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
            // XmlSerializer writes public fields and properties only, so this string, like Clone
            // below, holds exactly that serializable state.
            var stringwriter = new System.IO.StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringwriter, this);
            return stringwriter.ToString();
        }

        public BusinessSetup Clone()
        {
            var stringwriter = new System.IO.StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringwriter, this);
            // The round trip through XML builds a new object graph that shares no references with
            // this one.
            return (BusinessSetup)serializer.Deserialize(new System.IO.StringReader(stringwriter.ToString()));
        }
    }
}
