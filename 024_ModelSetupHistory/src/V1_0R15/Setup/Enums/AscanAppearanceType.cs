namespace ModelSetupHistory.V1_0R15.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>A-scan appearance type.</summary>
	public enum AscanAppearanceType
	{
		/// <summary>Hollowed.</summary>
		[XmlEnum(Name = "Hollow")]
		Hollow = 0,

		/// <summary>Filled.</summary>
		[XmlEnum(Name = "Fill")]
		Fill = 1,

		/// <summary>Two half type.</summary>
		[XmlEnum(Name = "Hollow2Colors")]
		Hollow2Colors = 2,

		/// <summary>Two half type.</summary>
		[XmlEnum(Name = "Fill2Colors")]
		Fill2Colors = 3,
	}
}
