namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Cursor type.</summary>
	public enum CursorType
	{
		/// <summary>Reference cursor.</summary>
		[XmlEnum(Name = "Reference")]
		Reference = 0,

		/// <summary>Measure cursor.</summary>
		[XmlEnum(Name = "Measure")]
		Measure = 1,

		/// <summary>Data cursor.</summary>
		[XmlEnum(Name = "Data")]
		Data = 2,
	}
}
