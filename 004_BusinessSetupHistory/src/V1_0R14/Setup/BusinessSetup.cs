/*
 * Holds the root of a setup tree: technology setups, context groups, specimen, mechanical, data
 * area and output setups, plus a few acquisition values. Equals walks each branch and hands off to
 * the child's own Equals. Lists are compared in order, and AcquisitionRate is compared within
 * DoublePrecision. ToString and Clone both run the whole object through XmlSerializer, so XML text
 * is the one path by which a setup is rendered or copied. A new instance takes CurrentVersion as
 * its Version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Alarm;
using BusinessSetupHistory.V1_0R14.Setup.Calibration;
using BusinessSetupHistory.V1_0R14.Setup.Conventional;
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using BusinessSetupHistory.V1_0R14.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R14.Setup.Outputs;
using BusinessSetupHistory.V1_0R14.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R14.Setup.TotalFocusingMethod;
using System.Linq;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    #region Root

    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        #region Constants

        /// <summary>
        /// Tolerance passed to Comparison.AreApproximatelyEqual by the Equals methods across these
        /// setup classes. Doubles that differ only beyond this bound compare equal.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        #endregion

        #region Constructors

        public BusinessSetup() {}

        #endregion

        #region Fields

        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// Set from CurrentVersion when the object is built. On deserialization, XmlSerializer
        /// replaces it with the XML value when that element is present.
        /// </summary>
        public Version Version = CurrentVersion;

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        public OutputSetup OutputSetup = new OutputSetup();

        public double AcquisitionRate;

        public bool InterleaveEnabled;

        public DataStorageType DataStorageType;

        public Version CreationVersion;

        #endregion

        #region IEquatable Implement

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

            // Version and CreationVersion take no part, so two setups that differ only in them
            // compare equal. ContextGroupSetups must match element by element in the same order.
            // The child setup fields of this instance are dereferenced directly, so they must be
            // non-null.
            return InterleaveEnabled == other.InterleaveEnabled && DataStorageType == other.DataStorageType && ConventionalTechnology.Equals(other.ConventionalTechnology)
                   && PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) && FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   DataAreaSetup.Equals(other.DataAreaSetup) && SpecimenSetup.Equals(other.SpecimenSetup) && MechanicalSetup.Equals(other.MechanicalSetup) &&
                   OutputSetup.Equals(other.OutputSetup) && Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
        }

        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            // A null or non-BusinessSetup argument becomes null through as, so the typed Equals
            // returns false.
            return Equals(other as BusinessSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Convert the entire serializable object inner value to string.
        /// </summary>
        public override string ToString()
        {
            TextWriter writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);

            return writer.ToString();
        }

        #endregion

        #region Methods

        public BusinessSetup Clone()
        {
            // Builds a deep copy by XML round trip: the setup is written to a string and read back
            // into fresh objects. The copy shares no object with the source among the serialized
            // members, and only what XmlSerializer writes carries over.
            TextWriter writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(writer, this);

            var test = (BusinessSetup)serializer.Deserialize(new StringReader(writer.ToString()));

            return test;
        }

        #endregion

        #region Static Readonly Fields

        /// <summary>
        /// Copied into the Version field of each new setup. A static field is set up with the type
        /// before any instance exists, so the instance field initializer can read it.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 14
        };

        #endregion
    }

    #endregion
}
