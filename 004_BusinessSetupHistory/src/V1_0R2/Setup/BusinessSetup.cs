/*
 * Forms the root of the setup tree: it owns the technology setups, the list of context groups, the
 * specimen, mechanical, data area and output setups, and a few scalar acquisition settings.
 * Equality walks this tree by value, delegating to each child's Equals and comparing the context
 * groups in list order. ToString and Clone both round-trip the tree through XmlSerializer, so only
 * what the serializer writes survives a clone.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Conventional;
using BusinessSetupHistory.V1_0R2.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using BusinessSetupHistory.V1_0R2.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Root element that defines all other sub elements
    /// </summary>
    [XmlRootAttribute]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Stamped on every new instance through the Version field's initializer; it reads as major
        /// 1, minor 0, build type R, build 2.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 2 };
        /// <summary>
        /// Tolerance used here for AcquisitionRate only.
        /// </summary>
        public const double DoublePrecision = 1e-14;
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// Version and CreationVersion are not read by Equals, so two setups that differ only in
        /// their version stamps compare equal.
        /// </summary>
        public Version Version = CurrentVersion;
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public double AcquisitionRate;
        public bool InterleaveEnabled;
        public DataStorageType DataStorageType;
        public Version CreationVersion;
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();

        #region IEquatable implementation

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
            // Each child is reached directly on this instance, so this side's sub-setups must be
            // non-null, while the other side's are only passed as arguments. ContextGroupSetups
            // uses SequenceEqual, so the same groups in a different order compare unequal.
            // AcquisitionRate is the only value compared with a tolerance at this level.
            if ((InterleaveEnabled != other.InterleaveEnabled) ||
                (DataStorageType != other.DataStorageType) ||
                (!ConventionalTechnology.Equals(other.ConventionalTechnology)) ||
                (!PhasedArrayTechnology.Equals(other.PhasedArrayTechnology)) ||
                (!FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology)) ||
                (!ContextGroupSetups.SequenceEqual(other.ContextGroupSetups)) ||
                (!DataAreaSetup.Equals(other.DataAreaSetup)) ||
                (!SpecimenSetup.Equals(other.SpecimenSetup)) ||
                (!MechanicalSetup.Equals(other.MechanicalSetup)) ||
                (!OutputSetup.Equals(other.OutputSetup)) ||
                (!Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision)))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Serialize the instance to string
        /// </summary>
        /// <returns>Return the serialized instance string</returns>
        public override string ToString()
        {
            // Writes the whole object tree as XML text; reference fields that are null are left
            // out of the output.
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Deep clone an instance
        /// </summary>
        public BusinessSetup Clone()
        {
            // Serializes to a string and deserializes it back, so the copy shares no references
            // with this instance. Deserialization starts from a new default-constructed object, so
            // a reference field that is null here comes back holding its initializer's value, such
            // as a fresh OutputSetup.
            var writer = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);
            return (serializer.Deserialize(new StringReader(writer.ToString())) as BusinessSetup);
        }

        #endregion
    }
}
