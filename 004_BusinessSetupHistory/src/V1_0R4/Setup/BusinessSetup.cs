using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Conventional;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using BusinessSetupHistory.V1_0R4.Setup.Outputs;
using BusinessSetupHistory.V1_0R4.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Business setup
    /// </summary>
    [XmlRoot]
    public class BusinessSetup : System.IEquatable<BusinessSetup>
    {
        /// <summary>
        /// Epsilon used to compare floating point numbers.
        /// </summary>
        public const double DoublePrecision = 1e-14;

        /// <summary>
        /// Sets the data storage type. This option is used along with <see cref="InterleaveEnabled"/> to control the size of acquisition data
        /// that is handled within the reception cycle. If <see cref="InterleaveEnabled"/> is set to true, this setting has no effect. 
        /// Adequate settings can avoid large data transfer that may unstuck the reception cycle. The default setting is <see cref="DataStorageType.FullArea"/>.
        /// </summary>
        public DataStorageType DataStorageType;

        /// <summary>
        /// Gets or sets the acquisition rate.  Maximum rate depends upon the environment the accelerator is being run in. Does not support greater than 3 digits past the decimal.
        /// </summary>
        public double AcquisitionRate;

        /// <summary>
        /// Sets whether the interleave mode is applied. This option controls the way to organize the acquisition data that is passing on . 
        /// When this option is activated, the acquisition data are stored in a different location every turn. This action is called "interleaving" 
        /// and allows to maintain a fix scan rate during the acquisition cycle. Otherwise, PXIe-1084 is in charge of the data storage. 
        /// It means that the data are stored in the same memory location area all over the cycle process. The default setting is false.
        /// </summary>
        public bool InterleaveEnabled = false;

        /// <summary>
        /// Gets or sets the version with which this setup was created.
        /// </summary>
        public Version CreationVersion;

        /// <summary>
        /// Gets or sets the conventional technology setup.
        /// </summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>
        /// Gets or sets the phased array technology setup.
        /// </summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>
        /// Gets or sets the full matrix capture technology setup.
        /// </summary>
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        /// <summary>
        /// Gets the version of this setup.
        /// </summary>
        public Version Version = CurrentVersion;

        /// <summary>
        /// Gets or sets the context group setup.
        /// </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        /// <summary>
        /// Gets or sets the specimen setup.
        /// </summary>
        public SpecimenSetup SpecimenSetup = new SpecimenSetup();

        /// <summary>
        /// Gets or sets the mechanical setup.
        /// </summary>
        public MechanicalSetup MechanicalSetup = new MechanicalSetup();

        /// <summary>
        /// Gets or sets the ultrasonic system configuration data area setup.
        /// </summary>
        public DataAreaSetup DataAreaSetup = new DataAreaSetup();

        /// <summary>
        /// Gets or sets the Output Setup.
        /// </summary>
        public OutputSetup OutputSetup = new OutputSetup();

        /// <summary>
        /// Static initialization finishes before any instance field initializer runs, so the
        /// Version field can read this value even though it is declared further down.
        /// </summary>
        internal static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 4
        };

        /// <summary>
        /// Returns a value indicating if <see cref="other"/> is equal to this <see cref="BusinessSetup"/>.
        /// </summary>
        public bool Equals(BusinessSetup other)
        {
            // A null argument is never equal. The reference check lets a setup match itself
            // without walking the whole tree.
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // CreationVersion and Version take no part in the comparison, so setups saved by
            // different versions can still be equal. ContextGroupSetups is compared in list order.
            // The nested setups are called directly, so each of them must be non-null on this
            // instance.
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

        public override bool Equals(object other) { return Equals(other as BusinessSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Returns this <see cref="BusinessSetup"/> object in XML string format.
        /// </summary>
        public override string ToString()
        {
            // The whole object graph is written as XML, so this call costs as much as a full save
            // and is not meant for cheap logging.
            var sw = new StringWriter();
            // XmlSerializer needs a public parameterless constructor and public read/write members
            // on every type it reaches. A type that lacks them makes this call throw.
            var xs = new XmlSerializer(typeof(BusinessSetup));
            xs.Serialize(sw, this);

            return sw.ToString();
        }

        /// <summary>
        /// Clones this <see cref="BusinessSetup"/> by XML serialization/deserialization.
        /// </summary>
        public BusinessSetup Clone()
        {
            // The copy is a full round trip through XML. It keeps only what XmlSerializer writes,
            // and none of its nested objects are shared with this instance.
            var stringWriter = new StringWriter();
            var xmlSerializer = new XmlSerializer(typeof(BusinessSetup));
            xmlSerializer.Serialize(stringWriter, this);

            // The serializer built above is reused for reading, so the copy is read back with the
            // same type mapping it was written with.
            return (BusinessSetup)xmlSerializer.Deserialize(new StringReader(stringWriter.ToString()));
        }
    }
}
