namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Gate ID.</summary>
	public enum GateID
	{
		/// <summary>Gate I.</summary>
		[XmlEnum(Name = "I")]
		I = 0,

		/// <summary>Gate A.</summary>
		[XmlEnum(Name = "A")]
		A = 1,

		/// <summary>Gate B.</summary>
		[XmlEnum(Name = "B")]
		B = 2
	}
}
