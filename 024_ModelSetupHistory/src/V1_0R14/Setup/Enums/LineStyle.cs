namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Line style.</summary>
	public enum LineStyle
	{
		/// <summary>Solid.</summary>
		[XmlEnum(Name = "Solid")]
		Solid = 0,

		/// <summary>Dashed.</summary>
		[XmlEnum(Name = "Dashed")]
		Dashed = 1
	}
}
