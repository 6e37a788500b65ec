namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Data source.</summary>
	public enum DataSourceType
	{
		/// <summary>Normal.</summary>
		[XmlEnum(Name = "Normal")]
		Normal = 0,

		/// <summary>Data source is Highest value.</summary>
		[XmlEnum(Name = "Highest")]
		Highest = 1,

		/// <summary>Data source is Thinnest value.</summary>
		[XmlEnum(Name = "Thinnest")]
		Thinnest = 2,

		/// <summary>Data source is all laws.</summary>
		[XmlEnum(Name = "AllLaws")]
		AllLaws = 3,

		/// <summary>Data source is A-scan %.</summary>
		[XmlEnum(Name = "APercentMax")]
		APercentMax = 4,

		/// <summary>Data source is Minimum thickness location.</summary>
		[XmlEnum(Name = "MinimumThickness")]
		MinimumThickness = 5,

		/// <summary>Data source is Maximum thickness location.</summary>
		[XmlEnum(Name = "MaximumThickness")]
		MaximumThickness = 6,
	}
}
