namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Ultrasound unit type.</summary>
	public enum UltrasoundUnitType
	{
		/// <summary>Time.</summary>
		[XmlEnum(Name = "Time")]
		Time = 0,

		/// <summary>Distance.</summary>
		[XmlEnum(Name = "Distance")]
		Distance = 1,
	}
}
