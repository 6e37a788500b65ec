using System;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R41.Setup
{
	/// <summary>
	/// This is the XML root. Clone and ToString depend on XmlSerializer, so every field type must
	/// stay serializable with a public parameterless constructor.
	/// </summary>
	[XmlRoot]
	public class BusinessSetup : IEquatable<BusinessSetup>
	{
		/// <summary>
		/// This is the absolute tolerance used by the setup comparisons. At 1E-14 it is meant to
		/// absorb only rounding noise.
		/// </summary>
		public const double DoublePrecision = 1E-14;
 
		/// <summary>
		/// Gets or sets the version of the setup (data model)
		/// </summary>
		public Version Version = CurrentVersion;

		/// <summary>
		/// CurrentVersion of this Setup class.
		/// </summary>
		public static readonly Version CurrentVersion = new Version
		{
			Major = 1,
			Minor = 0,
			Type = Version.BuildType.R,
			Build = 41
		};

		/// <summary>
		/// Gets or sets the array of context group setups.
		/// </summary>
		public  List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

		/// <summary>
		/// Gets or sets the specimen setup.
		/// </summary>
		public SpecimenSetup SpecimenSetup = new SpecimenSetup();

		/// <summary>
		/// Gets or sets the mechanical setup.
		/// </summary>
		public MechanicalSetup MechanicalSetup = new MechanicalSetup();

		/// <summary>
		/// Gets or sets the encoding setup.
		/// </summary>
		public EncodingSetup EncodingSetup = new EncodingSetup();

		/// <summary>
		/// Gets or sets the data area setup.
		/// </summary>
		public DataAreaSetup DataAreaSetup = new DataAreaSetup();

		/// <summary>
		/// Gets or sets the data storage type.
		/// </summary>
		public Enums.DataStorageType DataStorageType;

		/// <summary>
		/// Gets or sets the outputs setup.
		/// </summary>
		public Outputs.OutputSetup OutputSetup = new Outputs.OutputSetup();

		/// <summary>
		/// Gets or sets the acquisitions setup.
		/// </summary>
		public AcquisitionSettingsSetup AcquisitionSettingsSetup = new AcquisitionSettingsSetup();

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
		/// The context groups are compared in order with SequenceEqual. Apart from EncodingSetup,
		/// the sub-setups are called directly, so a null one on this side throws instead of
		/// returning false.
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

			return (DataStorageType == other.DataStorageType) &&
			       ConventionalTechnology.Equals(other.ConventionalTechnology) &&
			       PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
			       FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
			       ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
			       (DataAreaSetup.Equals(other.DataAreaSetup)) &&
			       (SpecimenSetup.Equals(other.SpecimenSetup)) &&
			       (MechanicalSetup.Equals(other.MechanicalSetup)) &&
			       (Equals(EncodingSetup, other.EncodingSetup)) &&
			       (OutputSetup.Equals(other.OutputSetup)) &&
			       (AcquisitionSettingsSetup.Equals(other.AcquisitionSettingsSetup));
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
			var output = new StringWriter();
			var serializer = new XmlSerializer(typeof(BusinessSetup));
			serializer.Serialize(output, this);
			return output.ToString();
		}

		/// <summary>
		/// Clone the content of the object
		/// </summary>
		/// <returns>A new object with the same content of the object.</returns>
		public BusinessSetup Clone()
		{
			var output = new StringWriter();
			var serializer = new XmlSerializer(typeof(BusinessSetup));
			serializer.Serialize(output, this);

			return (BusinessSetup)(serializer.Deserialize(new StringReader(output.ToString())));
		}
	}
}
