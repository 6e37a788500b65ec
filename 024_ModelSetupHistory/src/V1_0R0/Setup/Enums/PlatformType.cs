namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Platform type.</summary>
	[Serializable]
	public enum PlatformType
	{
		/// <summary>Unknown.</summary>
		[XmlEnum(Name = "Unknown")]
		Unknown = 0,

		/// <summary>MX2.S.</summary>
		[XmlEnum(Name = "MX2S")]
		MX2 = 0x4C,

		/// <summary>MX3.</summary>
		[XmlEnum(Name = "MX3")]
		MX3 = 0xA8
	}
}
