using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Alarm;
using BusinessSetupHistory.V1_0R38.Setup.Calibration;
using BusinessSetupHistory.V1_0R38.Setup.Conventional;
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using BusinessSetupHistory.V1_0R38.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R38.Setup.Outputs;
using BusinessSetupHistory.V1_0R38.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R38.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Root of a saved setup. XmlSerializer writes every public field below, and ToString and Clone
    /// both depend on that.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Field initializers run before XmlSerializer fills fields. A new setup therefore carries
        /// this version, while a loaded one keeps the Version from its XML.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 38 };

        /// <summary>
        /// The shared tolerance that most Equals methods pass to Comparison.AreApproximatelyEqual.
        /// Calls that omit it use the library's own default instead.
        /// </summary>
        public const double DoublePrecision = 1E-14;

        public DataStorageType DataStorageType;

        public Version CreationVersion;

        /// <summary>
        /// Setup of the conventional ultrasonic technology.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        /// Setup of the phased array ultrasonic technology.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public Version Version = CurrentVersion;

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public EncodingSetup EncodingSetup = new EncodingSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Definition of control settings used to acquire data during the inspection.
        /// </summary>
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        #region IEquatable
        /// <summary>
        /// Compares themselves to check if two BusinessSetup instances are equal.
        /// </summary>
        /// <param name="other">Other BusinessSetup to compare against this one.</param>
        /// <returns>true if both are relatively equal, false otherwise.</returns>
        public bool Equals(BusinessSetup other)
        {
            // Both Version and CreationVersion are left out of the comparison below. Two setups
            // that differ only in the version they were saved with still compare equal.
            if (other is null) return false;
            if (this == other) return true;

            // Each sub-setup is dereferenced on this side, so this instance must have them all
            // non-null. ContextGroupSetups are compared in list order.
            return
                this.DataStorageType == other.DataStorageType &&
                this.ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                this.PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                this.FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                this.ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                this.DataAreaSetup.Equals(other.DataAreaSetup) &&
                this.SpecimenSetup.Equals(other.SpecimenSetup) &&
                this.MechanicalSetup.Equals(other.MechanicalSetup) &&
                this.EncodingSetup.Equals(other.EncodingSetup) &&
                this.OutputSetup.Equals(other.OutputSetup) &&
                this.AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        /// <summary>
        /// Compares themselves to check if two BusinessSetup instances are equal.
        /// </summary>
        /// <param name="other">Other BusinessSetup to compare against this one.</param>
        /// <returns>true if both are relatively equal, false otherwise.</returns>
        public override bool Equals(object other) => Equals(other as BusinessSetup);

        public override int GetHashCode() => base.GetHashCode();
        #endregion

        #region Deep Cloning and Deep Comparison
        /// <summary>
        /// Serializes the business setup to XML
        /// </summary>
        /// <returns>The XML text of the business setup</returns>
        public override string ToString()
        {
            // Produces the whole setup as XML text, in the same form Clone uses for its round
            // trip.
            var stringwriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringwriter, this);
            return stringwriter.ToString();
        }

        /// <summary>
        /// Clones the business setup
        /// </summary>
        /// <returns>A new instance of business setup</returns>
        public BusinessSetup Clone()
        {
            // Deep copy by an XML round trip. Only what XmlSerializer writes and reads back
            // survives, and nested lists and objects become new instances.
            var stringwriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringwriter, this);
            return (BusinessSetup)serializer.Deserialize(new StringReader(stringwriter.ToString()));
        }
        #endregion
    }
}
