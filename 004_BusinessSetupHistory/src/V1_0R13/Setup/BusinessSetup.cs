/*
 * Forms the root of the setup that is stored as XML. It gathers the acquisition rate, the
 * interleave flag, the storage type and the version data, together with one field for each
 * technology and sub-setup, and each of those fields starts as a new empty object. Equals hands
 * each part to that part's own Equals, and uses SequenceEqual for the ordered context group list.
 * ToString and Clone both pass the whole object graph through XmlSerializer, so only what that
 * serializer writes and reads back is shown or copied.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R13.Setup.Conventional;
using BusinessSetupHistory.V1_0R13.Setup.Enums;
using BusinessSetupHistory.V1_0R13.Setup.Outputs;
using BusinessSetupHistory.V1_0R13.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// This contains the data that makes up the Business Setup
    /// 
    /// Please note: This data is stored in XML format. Changes can only be made if backwards-compatibility can be accurately maintained.
    /// </summary>
    [XmlRoot()]
    public class BusinessSetup : System.IEquatable<BusinessSetup>
    {
        #region Attributes/Constants
        /// <summary>
        /// This is the tolerance passed to Comparison.AreApproximatelyEqual wherever these setup
        /// classes compare doubles. ContextGroupSetup also passes it cast to float for its long
        /// A-scan values.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        /// <summary>Probe acquisition rate in Hz.</summary>
        public double AcquisitionRate;
        /// <summary>
        /// Specify whether interleaving for FMC acquisition is enabled.
        /// The interleaving mode is only relevant for All/Ex-Rx mode.
        /// </summary>
        public bool InterleaveEnabled;
        /// <summary>Specify the data storage type used when a file is saved.</summary>
        public DataStorageType DataStorageType;
        /// <summary>Specifies the details of the version that is being used now</summary>
        public Version CreationVersion;
        #endregion

        #region Interface Implementations: IEquatable<BusinessSetup>
        public bool Equals(BusinessSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The cheap bool and enum checks come first, so the && chain can stop before the
            // nested setups are compared. ContextGroupSetups must hold equal groups in the same
            // order, so two lists with the same groups in a different order make the setups
            // differ. Each sub-setup field is dereferenced directly, so none of them may be null
            // at this point.
            bool hasSameElements =
                (InterleaveEnabled == other.InterleaveEnabled) &&
                (DataStorageType == other.DataStorageType) &&
                ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                DataAreaSetup.Equals(other.DataAreaSetup) &&
                SpecimenSetup.Equals(other.SpecimenSetup) &&
                MechanicalSetup.Equals(other.MechanicalSetup) &&
                OutputSetup.Equals(other.OutputSetup) &&
                Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);

            return hasSameElements;
        }
        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
		}
		public override int GetHashCode() 
		{
			return base.GetHashCode();
		}
        #endregion

        #region Public Methods: BusinessSetup
        public override string ToString()
        {
            // Converts the object to an XML-string
            StringWriter writer = new StringWriter();
            XmlSerializer ser = new XmlSerializer(typeof(BusinessSetup));
            // The serializer walks every public field, including the nested setups and lists, and
            // writes the whole graph into one XML document that is returned as text.
            ser.Serialize(writer, this);
            return writer.ToString();
        }

        public BusinessSetup Clone()
        {
            StringWriter writer = new StringWriter();
            XmlSerializer ser = new XmlSerializer(typeof(BusinessSetup));
            ser.Serialize(writer, this);
            // Writing the graph to XML and reading it back yields a separate graph, so later edits
            // to the clone leave this instance untouched. Any value that does not survive the XML
            // round trip is lost in the copy.
            return ser.Deserialize(new StringReader(writer.ToString())) as BusinessSetup;
        }
        #endregion

        #region Attributes/initialization
        public Conventional.ConventionalTechnologySetup ConventionalTechnology = new Conventional.ConventionalTechnologySetup();
        public PhasedArray.PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArray.PhasedArrayTechnologySetup();
        public TotalFocusingMethod.FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new TotalFocusingMethod.FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// Every newly built object is stamped with CurrentVersion. Deserialization overwrites this
        /// field when the XML carries a Version element.
        /// </summary>
        public Version Version = CurrentVersion;
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public Outputs.OutputSetup OutputSetup = new Outputs.OutputSetup();
        #endregion

        #region Constants: Version
        /// <summary>
        /// Major 1, Minor 0, build type R and build 13, matching the V1_0R13 namespace this class
        /// lives in.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version() { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 13 };
        #endregion
    }
}
