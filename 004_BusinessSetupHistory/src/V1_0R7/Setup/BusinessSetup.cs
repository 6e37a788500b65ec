using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R7.Setup.Calibration;
using BusinessSetupHistory.V1_0R7.Setup.Conventional;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using BusinessSetupHistory.V1_0R7.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R7.Setup.Outputs;
using BusinessSetupHistory.V1_0R7.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Root element for XML serialization. ToString and Clone both round-trip through
    /// XmlSerializer, so any field that must survive a copy has to be a public member the
    /// serializer writes.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// tolerance on floating-point numbers comparison
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Default Version for new instances. A deserialized setup takes its Version from the XML
        /// when the element is present.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 7
        };

        /// <summary>
        /// Gets or sets the setup for conventional technology
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        /// Gets or sets the setup for phased array technology
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>
        /// Gets or sets the setup for Full Matrix Capture technology
        /// </summary>
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        
        /// <summary>
        /// Version of business setup
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Sampling cycles per second
        /// </summary>
        public double AcquisitionRate;

        /// <summary>
        /// Gets or sets list of context group setups
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        /// Gets or sets if interleaving is enabled or not
        /// </summary>
        public bool InterleaveEnabled;

        /// <summary>
        /// Gets or sets the specimen setup
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        /// <summary>
        /// Gets or sets the mechanical setup
        /// </summary>
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        /// <summary>
        /// Gets or sets the data area setup
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        /// Gets or sets the output setup
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Gets or sets the capture data storage type used this business
        /// </summary>
        public DataStorageType DataStorageType;

        /// <summary>
        /// Gets or sets the creation version
        /// </summary>
        public Version CreationVersion;

        /// <inheritdoc />
        public bool Equals(BusinessSetup other)
        {
            // A null other is never equal. The object overload depends on this, because "other as
            // BusinessSetup" yields null for any other type.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual is order-sensitive, so the same context groups in a different order
            // compare unequal.
            bool contextGroupsEqual = ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);

            // Version and CreationVersion are not compared, so setups that differ only in those
            // values compare equal.
            return InterleaveEnabled == other.InterleaveEnabled &&
                DataStorageType == other.DataStorageType &&
                ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                contextGroupsEqual &&
                DataAreaSetup.Equals(other.DataAreaSetup) &&
                SpecimenSetup.Equals(other.SpecimenSetup) &&
                MechanicalSetup.Equals(other.MechanicalSetup) &&
                OutputSetup.Equals(other.OutputSetup) &&
                Math.Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            StringWriter stringWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Deep copy through XML. A member the serializer does not write is left at its field
        /// initializer in the copy.
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter stringWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));

            serializer.Serialize(stringWriter, this);
            StringReader stringReader = new StringReader(stringWriter.ToString());

            // "as" returns null instead of throwing if the deserialized root is not a
            // BusinessSetup.
            return serializer.Deserialize(stringReader) as BusinessSetup;
        }
    }
}
