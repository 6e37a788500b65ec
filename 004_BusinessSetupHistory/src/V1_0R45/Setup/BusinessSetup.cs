using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using BusinessSetupHistory.V1_0R45.Setup.Outputs;
using BusinessSetupHistory.V1_0R45.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod;
using BusinessSetupHistory.V1_0R45.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    ///     Contains context group setup for each of the technologies
    /// </summary>
    /// <remarks>
    ///     This class do not contain the setup of any specimen (hardware limited, need ProcessOverride)
    /// </remarks>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Shared tolerance passed to Comparison.AreApproximatelyEqual by the Equals methods of
        /// this revision's setup types.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        /// <summary>
        /// Schema revision 1.0 R44, written into every new setup. When a setup is deserialized, the
        /// version stored in its XML replaces this value if the XML contains one.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 45
        };

        /// <summary>
        ///     Gets or sets the type of the storage for the current data set
        /// </summary>
        public DataStorageType DataStorageType;

        /// <summary>
        ///     Gets or sets the ContextGroupSetup of the Conventional Technology
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        ///     Gets or sets the ContextGroupSetup of the Phased Array technology
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>
        ///     Gets or sets the ContextGroupSetup of the Full matrix capture technology
        /// </summary>
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        ///     Gets or sets the version of the business setup.
        ///     Important field, it is the version of the xml schema it defines the structure of the setup object.
        ///     The business setup must contain versioning information to remain backward compatible with previous versions of
        ///     the SoftwareVersionHelper, in case we need to support a new customer software with an older controller-side software version.
        /// </summary>
        public Version Version = CurrentVersion;

        //////////////////////////////////////////////////////////////////////////
        // Components of the business setup
        //////////////////////////////////////////////////////////////////////////
        #region Setup Components

        /// <summary>
        ///     Gets or sets the different <see cref="ContextGroupSetup" /> that defines the focal law of the <see cref="ProbeSetup" />
        ///     assigned to ContextGroup[0].
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        ///     Gets or sets the specimen over which a <see cref="ProbeSetup" /> and associated <see cref="SoftwareOperationSetup" />
        ///     are assigned.
        ///     In current version, this information may be used if ProbeSetup is configured as a StandardProbe. It will contain
        ///     wedge information for each of the StandardContexts.
        ///     In upcoming version, this information will be used for Phased-array or Ultrasound-Focusing method setup with
        ///     multiple context groups.
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        /// <summary>
        ///     Gets or sets the setup associated to the encoder
        /// </summary>
        public EncodingSetup EncodingSetup = new EncodingSetup();

        /// <summary>
        ///     Gets or sets the setup defining the scan area.
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        ///     Gets or sets the output setup
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();

        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

        #endregion Setup Components

        #region Equality

        /// <summary>
        /// Version takes no part in equality, so two setups with the same content are equal
        /// whatever revision they carry. On this side, every component except EncodingSetup has
        /// Equals called on it directly and must not be null. EncodingSetup goes through static
        /// Equals, which accepts null.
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

            // Context groups are compared in list order. SequenceEqual throws
            // ArgumentNullException if either list is null.
            return  DataStorageType == other.DataStorageType &&
                    ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                    PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                    FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                    ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                    DataAreaSetup.Equals(other.DataAreaSetup) &&
                    SpecimenSetup.Equals(other.SpecimenSetup) &&
                    MechanicalSetup.Equals(other.MechanicalSetup) &&
                    Equals(EncodingSetup, other.EncodingSetup) &&
                    OutputSetup.Equals(other.OutputSetup) &&
                    AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Equality

        /// <summary>
        /// The text form is the whole setup serialized as XML, so its length grows with the number
        /// of context groups and contexts.
        /// </summary>
        public override string ToString()
        {
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof (BusinessSetup));

            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Makes a deep copy through an XML round trip, so the copy shares no objects with this
        /// instance. Only what XmlSerializer writes, meaning public fields and read-write
        /// properties, is carried over.
        /// </summary>
        public BusinessSetup Clone()
        {
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof (BusinessSetup));

            xmlSerializer.Serialize(stringWriter, this);

            var stringReader = new StringReader(stringWriter.ToString());

            // Deserialize returns object. The cast holds because the same BusinessSetup serializer
            // produced the text.
            return (BusinessSetup) xmlSerializer.Deserialize(stringReader);
        }
    }
}
