namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Unit system.</summary>
	public enum UnitSystem
	{
		/// <summary>Metric.</summary>
		[XmlEnum(Name = "Metric")]
		Metric = 0,

		/// <summary>Imperial.</summary>
		[XmlEnum(Name = "Imperial")]
		Imperial = 1
	}
}
