namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Software application type.</summary>
	public enum ApplicationType
	{
		/// <summary>Unknwon.</summary>
		[XmlEnum(Name = "Unknown")]
		Unknown = 0,

		/// <summary>MXU.</summary>
		[XmlEnum(Name = "MXU")]
		MXU = 0x15
	}
}
