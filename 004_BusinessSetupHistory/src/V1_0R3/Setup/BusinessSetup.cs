using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BusinessSetupHistory.V1_0R3.Setup.Outputs;
using BusinessSetupHistory.V1_0R3.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    /// <summary>
    /// Root of the setup tree. ToString and Clone both run it through XmlSerializer, so every
    /// member reachable from here must be XML-serializable.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Tolerance used by the approximate comparisons of measured values throughout this setup
        /// model.
        /// </summary>
        public const Double DoublePrecision = 1e-14;

        /// <summary>
        /// The Current BusinessSetup Version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 3
        };

        /// <summary>
        ///     The version of this BusinessSetup.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// The conventional technology setup.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        /// The phased array technology setup.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>
        /// The full matrix capture technology setup.
        /// </summary>
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// The context group setups.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        /// The specimen setup.
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        /// <summary>
        /// The mechanical system setup.
        /// </summary>
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        /// <summary>
        /// The data area setup.
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        /// The output setup.
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Flag indicating if interleave is made.
        /// </summary>
        public bool InterleaveEnabled;

        /// <summary>
        /// Data storage type
        /// </summary>
        public DataStorageType DataStorageType;

        /// <summary>
        /// Version with which this setup was created. Note that this version should not be confused with the
        /// <see cref="Version"/> of this BusinessSetup. This is the encompassing version of the BS and also includes information
        /// about the application version (API App version) in which this BusinessSetup was created.
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// The acquisition rate of the A-scans at the parameters of this BusinessSetup.
        /// </summary>
        public double AcquisitionRate;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> BusinessSetup reference. </param>
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Version and CreationVersion are not compared, so setups written with different
            // versions can still be equal.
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
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Operations

        /// <summary>
        ///     Override ToString method.
        /// </summary>
        public override string ToString()
        {
            // XmlSerializer writing into a StringWriter declares utf-16 encoding in the XML text.
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));

            serializer.Serialize(writer, this);

            return writer.ToString();
        }

        /// <summary>
        /// Clones this setup.
        /// </summary>
        /// <returns>A new BusinessSetup that is a copy of this instance.</returns>
        public BusinessSetup Clone()
        {
            // This makes a deep copy through an XML round trip. Only what XmlSerializer writes
            // survives, and any member it cannot serialize makes this call throw.
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));

            serializer.Serialize(writer, this);

            // Reading the XML runs field initializers first, so members missing from the XML keep
            // their default values.
            return (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        #endregion
    }
}
