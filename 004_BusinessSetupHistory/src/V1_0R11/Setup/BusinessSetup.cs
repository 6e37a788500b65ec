/*
 * Root of a serializable setup tree that gathers the technology settings, context groups,
 * specimen, mechanical, data area and output settings, plus acquisition options and version
 * stamps. Equals walks the tree by calling each child's own Equals, so equality is deep and
 * value-based down to the leaf setups. ToString and Clone both run the whole object through
 * XmlSerializer: ToString returns the XML text, and Clone reads that text back into a new,
 * independent instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Conventional;
using BusinessSetupHistory.V1_0R11.Setup.Enums;
using BusinessSetupHistory.V1_0R11.Setup.Outputs;
using BusinessSetupHistory.V1_0R11.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        public double AcquisitionRate;

        public bool InterleaveEnabled;

        public DataStorageType DataStorageType;

        public Version CreationVersion;

        /// <summary>
        /// New instances are stamped with CurrentVersion, while CreationVersion has no default.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual for AcquisitionRate.
        /// </summary>
        public const double DoublePrecision = 1E-14;

        internal static readonly Version CurrentVersion = new Version {Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 11};

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        #region Equality and hashing

        public bool Equals(BusinessSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // CreationVersion and Version are not compared, so setups that differ only in their
            // stamps are equal. Child Equals methods are called on this instance's fields, so
            // those fields must be non-null here. ContextGroupSetups match only when the counts
            // are equal and the items are in the same order.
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

        #endregion

        #region Cloning

        /// <summary>
        /// Serializes the full tree with a new XmlSerializer on every call, so the cost grows with
        /// the size of the setup.
        /// </summary>
        public override string ToString()
        {
            var sw = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(sw, this);
            return sw.ToString();
        }

        /// <summary>
        /// The XML round trip gives a deep copy in which no list or child setup is shared with the
        /// original. Only members that XmlSerializer writes survive, so anything it skips comes
        /// back with its default value.
        /// </summary>
        public BusinessSetup Clone()
        {
            var sw = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(sw, this);

            return (BusinessSetup)xmlSerializer.Deserialize(new StringReader(sw.ToString()));
        }

        #endregion
    }
}
