namespace ModelSetupHistory.V1_0R12.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Scan type.</summary>
	public enum ScanType
	{
		/// <summary>Empty scan.</summary>
		[XmlEnum(Name = "Empty")]
		Empty = 0,

		/// <summary>A-scan.</summary>
		[XmlEnum(Name = "A")]
		AScan = 1,

		/// <summary>S-scan.</summary>
		[XmlEnum(Name = "S")]
		SScan = 2,

		/// <summary>Scan plan.</summary>
		[XmlEnum(Name = "Plan")]
		ScanPlan = 3,

		/// <summary>Custom.</summary>
		[XmlEnum(Name = "Custom")]
		Custom = 4,
	}
}
