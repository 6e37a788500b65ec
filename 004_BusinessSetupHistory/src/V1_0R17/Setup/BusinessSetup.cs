using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Root of a saved setup. It round-trips through XML by its public fields. Equals decides
    /// whether two setups describe the same configuration within DoublePrecision.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {

        /// <summary>
        /// Tolerance passed to AreApproximatelyEqual by most double comparisons in this model.
        /// Calls that omit it use the library's own default instead.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        [NonSerialized]
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 17
        };

        /// <summary>
        /// Gets or sets the acquisition rate
        /// </summary>
        public double AcquisitionRate;

        /// <summary>
        /// Gets or sets a value indicating whether interleave is enabled
        /// </summary>
        public bool InterleaveEnabled;

        /// <summary>
        /// Gets or sets the data storage type
        /// </summary>
        public Enums.DataStorageType DataStorageType;

        /// <summary>
        /// Gets or sets the version that created this setup
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Version and CreationVersion are not compared, so setups written by different versions
        /// can still match.
        /// </summary>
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

            // Every sub-setup on this instance must be non-null, which the field initializers
            // below provide. Context groups are compared in list order.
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
                AcquisitionRate.AreApproximatelyEqual(other.AcquisitionRate, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            // Any argument that is not a BusinessSetup becomes null here and compares unequal.
            return this.Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            StringWriter textWriter = new StringWriter();
            // Returns the full XML document, the same text Clone round-trips.
            XmlSerializer ser = new XmlSerializer(typeof(BusinessSetup));
            ser.Serialize(textWriter, this);
            return textWriter.ToString();
        }

        /// <summary>
        /// Deep copy by XML round trip. Only what XmlSerializer writes survives, and the copy
        /// shares no references with this instance.
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter textWriter = new StringWriter();
            XmlSerializer ser = new XmlSerializer(typeof(BusinessSetup));
            ser.Serialize(textWriter, this);
            return (BusinessSetup)ser.Deserialize(new StringReader(textWriter.ToString()));
        }

        /// <summary>
        /// Gets or sets the conventional technology setup
        /// </summary>
        public Conventional.ConventionalTechnologySetup ConventionalTechnology = new Conventional.ConventionalTechnologySetup();

        /// <summary>
        /// Gets or sets the phased array technology setup
        /// </summary>
        public PhasedArray.PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArray.PhasedArrayTechnologySetup();

        /// <summary>
        /// Gets or sets the full matrix capture technology setup
        /// </summary>
        public TotalFocusingMethod.FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new TotalFocusingMethod.FullMatrixCaptureTechnologySetup();
        
        /// <summary>
        /// Gets or sets the setup version
        /// </summary>
        public Version Version = new Version(CurrentVersion);
        
        /// <summary>
        /// Gets the ContextGroupSetup/ContextGroups
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        /// Gets or sets the specimen setup
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        /// <summary>
        /// Gets or sets the mechanical setup
        /// </summary>
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        
        /// <summary>
        /// Gets the Encoding/Encoders
        /// </summary>
        public EncodingSetup EncodingSetup = new EncodingSetup();
        
        /// <summary>
        /// Gets the DataAreaSetup
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        /// Gets the OutputSetup
        /// </summary>
        public Outputs.OutputSetup OutputSetup = new Outputs.OutputSetup();
    }
}
