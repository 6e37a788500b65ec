namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Module type.</summary>
	[Serializable]
	public enum ModuleType
	{
		/// <summary>Unknown.</summary>
		[XmlEnum(Name = "Unknown")]
		Unknown = 0,

		/// <summary>PAG3 128pr.</summary>
		[XmlEnum(Name = "PAG3-32x128")]
		PAG3_32x128 = 0x00010012,

		/// <summary>PAG3 128pr.</summary>
		[XmlEnum(Name = "PAG3-32x128-PR")]
		PAG3_32x128PR = 0x00010019,

		/// <summary>Freedom 32x128.</summary>
		[XmlEnum(Name = "Freedom-32x128")]
		Freedom_32x128 = 0x00010020,

		/// <summary>Freedom 16x128.</summary>
		[XmlEnum(Name = "Freedom-16x128")]
		Freedom_16x128 = 0x00010022,

		/// <summary>Freedom 16x64.</summary>
		[XmlEnum(Name = "Freedom-16x64")]
		Freedom_16x64 = 0x00010023,

		/// <summary>Freedom UT.</summary>
		[XmlEnum(Name = "Freedom-UT")]
		Freedom_UT = 0x00010024,
	}
}
