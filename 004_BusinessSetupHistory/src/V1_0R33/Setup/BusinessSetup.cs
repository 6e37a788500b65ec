/*
 * Root of the version 1.0 R33 setup tree, marked as the XML root. It gathers the technology,
 * context group, specimen, mechanical, encoding, data area, output and acquisition setups. Equals
 * walks the tree by calling each child's own Equals, and the nested setup classes use its
 * DoublePrecision constant as their tolerance. ToString and Clone both run the whole tree through
 * XmlSerializer; Clone writes the XML text and reads it back into a new object.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R33.Setup.Conventional;
using BusinessSetupHistory.V1_0R33.Setup.Enums;
using BusinessSetupHistory.V1_0R33.Setup.Outputs;
using BusinessSetupHistory.V1_0R33.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod;
using Version = BusinessSetupHistory.V1_0R33.Setup.Version;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    ///     Business Setup class
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        #region Constants

        /// <summary>
        /// Tolerance of 1e-14 that the setup classes pass to Comparison.AreApproximatelyEqual for
        /// their double fields.
        /// </summary>
        public const double DoublePrecision = 0.00000000000001;

        #endregion

        #region Public Fields

        public DataStorageType DataStorageType;

        /// <summary>
        /// The firmware software version used when the Setup is done
        /// </summary>
        public Version CreationVersion;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// Equals compares these in list order, so the same groups in another order make two setups
        /// unequal.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public EncodingSetup EncodingSetup = new EncodingSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Define the latest version
        /// </summary>
        public static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 33};

        /// <summary>
        /// New instances are stamped with CurrentVersion, 1.0 R33. When the XML being read carries
        /// a Version element, deserialization replaces it with the stored value.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Acquisition rate settings
        /// </summary>
        public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();


        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Business setup default constructor
        /// </summary>
        public BusinessSetup()
        {
            
        }

        /// <summary>
        /// Get true if the other setup is equal within a comparison precision (see DoublePrecision constant value)
        /// </summary>
        /// <param name="other">BusinessSetup to compare</param>
        public bool Equals(BusinessSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Version and CreationVersion are left out of the comparison, so setups that differ
            // only in their version stamps are equal. Equals is called on each child field of this
            // instance, so none of them may be null here.
            return ReferenceEquals(this, other) || (DataStorageType == other.DataStorageType
                                                    && ConventionalTechnology.Equals(other.ConventionalTechnology)
                                                    && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology)
                                                    && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology)
                                                    && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups)
                                                    && DataAreaSetup.Equals(other.DataAreaSetup)
                                                    && SpecimenSetup.Equals(other.SpecimenSetup)
                                                    && MechanicalSetup.Equals(other.MechanicalSetup)
                                                    && EncodingSetup.Equals(other.EncodingSetup)
                                                    && OutputSetup.Equals(other.OutputSetup)
                                                    && AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup));
        }

        public override bool Equals(object other)
        {
            // The as-cast yields null for any other type, which the typed Equals turns into false.
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Serialize the Business setup into an Xml base string
        /// </summary>
        public override string ToString()
        {
            var writer = new StringWriter();
            // XmlSerializer writes the public fields and needs the public parameterless
            // constructor above to read them back.
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        ///     Deep copy
        /// </summary>
        public BusinessSetup Clone()
        {
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            // Reading the XML back builds a fresh object graph, so the copy shares no child setups
            // or lists with this instance. Anything XmlSerializer does not write keeps its
            // constructor default in the copy.
            return (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));
        }
        #endregion
    }
}
