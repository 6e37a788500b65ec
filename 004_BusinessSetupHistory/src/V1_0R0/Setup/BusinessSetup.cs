/*
 * Root of one saved configuration: the technology setups, the context groups, the specimen,
 * mechanical, data area and output setups, and the acquisition settings. Every nested setup and
 * the context group list start as new empty instances, and Equals calls each nested setup's Equals
 * directly on them. ToString and Clone both run the object through XmlSerializer: ToString returns
 * the XML text, and Clone reads that text back into a new object, a deep copy of every serialized
 * field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Calibration;
using BusinessSetupHistory.V1_0R0.Setup.Conventional;
using BusinessSetupHistory.V1_0R0.Setup.Outputs;
using BusinessSetupHistory.V1_0R0.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R0.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    /// <summary>
    /// Root of one saved configuration in the V1_0R0 layout. XmlRoot makes it the document element
    /// that ToString writes and Clone reads back.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : IEquatable<BusinessSetup>
    {
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();
        /// <summary>
        /// A new setup is stamped with CurrentVersion, 1.0 R0 build 0; a deserialized one takes the
        /// value from the XML when present.
        /// </summary>
        public Version Version = CurrentVersion;
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 0
        };

        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();
        public OutputSetup OutputSetup = new OutputSetup();
        public double AcquisitionRate;
        public bool InterleaveEnabled;
        /// <summary>
        /// Has no default and stays null until set; Equals compares it with static Equals, so two
        /// nulls match.
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Tolerance for the approximate double comparisons here and in other setups such as
        /// AngularWeldSectionSetup and BarSetup.
        /// </summary>
        public const double DoublePrecision = 1e-14;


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

            // Context groups are compared in order with SequenceEqual, so the same groups in
            // another order are unequal.
            return InterleaveEnabled == other.InterleaveEnabled &&
                   ConventionalTechnology.Equals(other.ConventionalTechnology) &&
                   PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
                   FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
                   DataAreaSetup.Equals(other.DataAreaSetup) &&
                   SpecimenSetup.Equals(other.SpecimenSetup) &&
                   MechanicalSetup.Equals(other.MechanicalSetup) &&
                   OutputSetup.Equals(other.OutputSetup) &&
                   Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision) &&
                   Equals(CreationVersion, other.CreationVersion);
        }

        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            StringWriter sw = new StringWriter();

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(sw, this);

            return sw.ToString();
        }

        /// <summary>
        /// Copies by a round trip through XML text: only what XmlSerializer writes, the public
        /// fields, is copied, and each nested setup becomes a new instance.
        /// </summary>
        public BusinessSetup Clone()
        {
            StringWriter sw = new StringWriter();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(sw, this);
            return xmlSerializer.Deserialize(new StringReader(sw.ToString())) as BusinessSetup;
        }
    }
}
