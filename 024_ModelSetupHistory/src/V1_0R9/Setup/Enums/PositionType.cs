namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Position Type.</summary>
	public enum PositionType
	{
		/// <summary>Measured position from encoders.</summary>
		[XmlEnum(Name = "Measure")]
		Measure = 0,

		/// <summary>User defined reference position.</summary>
		[XmlEnum(Name = "Reference")]
		Reference = 1,

		/// <summary>User defined data position for setup only.</summary>
		[XmlEnum(Name = "Data")]
		Data = 2,
	}
}
