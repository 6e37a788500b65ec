namespace ModelSetupHistory.V1_0R5.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Gate event type.</summary>
	public enum GateEventType
	{
		/// <summary>Crossing.</summary>
		[XmlEnum(Name = "Crossing")]
		Crossing = 0,

		/// <summary>Peak.</summary>
		[XmlEnum(Name = "Peak")]
		Peak = 1,
	}
}
