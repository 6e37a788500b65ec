namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>A-scan grid color.</summary>
	public enum AscanGridColorType
	{
		/// <summary>Blue.</summary>
		[XmlEnum(Name = "Blue")]
		Blue = 0,

		/// <summary>Green.</summary>
		[XmlEnum(Name = "Green")]
		Green = 1,

		/// <summary>Red.</summary>
		[XmlEnum(Name = "Red")]
		Red = 2,

		/// <summary>Yellow.</summary>
		[XmlEnum(Name = "Yellow")]
		Yellow = 3,

		/// <summary>Black.</summary>
		[XmlEnum(Name = "Black")]
		Black = 4,
	}
}
