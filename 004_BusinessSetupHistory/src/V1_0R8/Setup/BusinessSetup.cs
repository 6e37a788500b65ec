using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Conventional;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using BusinessSetupHistory.V1_0R8.Setup.Outputs;
using BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class defines an inspection setup.
    /// The setup includes specimen parameters, hardware parameters, data area parameters, generic mechanical parameter,
    /// the whole beam parameters, the tof coding parameters, and the generic alarm parameters.
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : System.IEquatable<BusinessSetup>
    {
        /// <summary>
        /// The tolerance for double comparison.
        /// If the absolute value of a-b is less than DoublePrecision, they are considered equal.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Current business setup version.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 8
        };

        #region Public Variables

        /// <summary>
        /// WindowXs acquisition rate in HZ.
        /// </summary>
        public double AcquisitionRate;

        /// <summary>
        /// Whether the interleave is enabled.
        /// If this feature is enabled, the maximum ADC frequency is used.
        /// This means that the AD conversion sampling frequency is double of the maximum sampling rate the ADC can theoretically offer.
        /// If it is false, this feature applies to phased array only and possibly conventional UT.
        /// </summary>
        public bool InterleaveEnabled;

        /// <summary>
        /// The storage type for data.
        /// </summary>
        public DataStorageType DataStorageType;

        /// <summary>
        /// Get/Set the creation version.
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Get/Set the data of specific conventional technology.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        /// Get/Set the data of specific phased array technology.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>
        /// Get/Set the data of specific total focusing method technology.
        /// </summary>
        public TotalFocusingMethod.FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology =
            new TotalFocusingMethod.FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// Get the creation software version.
        /// Note, this should be only set and stored, but never read for the application purpose.
        /// It is only the schema version that can be dependent against.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Get/Set the context group setups.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        /// Get/Set the specimen setup.
        /// This can be either the plate or the pipe setup.
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        /// <summary>
        /// Get/Set the mechanical setup.
        /// This described all the necessary parameters to describe the positioning system in the Cartesian coordinate system.
        /// </summary>
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        /// <summary>
        /// Get/Set the data area setup.
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        /// Get/Set the output setup.
        /// This affects the output data and actions.
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();
        #endregion

        /// <inheritdoc />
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

            // Version and CreationVersion are left out, so the same setup saved by different
            // software releases compares equal. Context groups are compared in list order. With
            // the absolute tolerance described on DoublePrecision, one double step near an
            // acquisition rate of 1e8 Hz is about 1.5e-8, so such rates must be bit-identical to
            // match.
            return InterleaveEnabled == other.InterleaveEnabled &&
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

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as BusinessSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Writes the whole setup, nested setups and lists included, as XML text. Only members
            // the serializer writes appear in the result.
            var stream = new StringWriter();
            // XmlSerializer(Type) caches its generated code per type, so building one per call
            // costs little after the first call.
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stream, this);
            return stream.ToString();
        }

        /// <summary>
        /// Get a deep copy of this setup.
        /// </summary>
        /// <returns>The copy of this.</returns>
        public BusinessSetup Clone()
        {
            // The deep copy is a full XML round trip, so only what XmlSerializer writes and reads
            // back survives. Nested setups and lists come back as new instances that share nothing
            // with the original.
            var stream = new StringWriter();
            var serializer = new XmlSerializer(typeof(BusinessSetup));
            serializer.Serialize(stream, this);
            // Reads back exactly the text just written. The cast gives the declared return type.
            return serializer.Deserialize(new StringReader(stream.ToString())) as BusinessSetup;
        }
    }
}
