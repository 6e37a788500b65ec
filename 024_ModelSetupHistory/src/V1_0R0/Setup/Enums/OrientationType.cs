namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Orientation type.</summary>
	public enum OrientationType
	{
		/// <summary>Vertical.</summary>
		[XmlEnum(Name = "Vertical")]
		Vertical = 0,

		/// <summary>Horizontal.</summary>
		[XmlEnum(Name = "Horizontal")]
		Horizontal = 1
	}
}
