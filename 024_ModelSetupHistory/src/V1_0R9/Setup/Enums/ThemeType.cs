namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary> Theme type. </summary>
	public enum ThemeType
	{
		/// <summary> The indoor theme. </summary>
		[XmlEnum(Name = "Indoor")]
		Indoor = 0,

		/// <summary> The outdoor theme. </summary>
		[XmlEnum(Name = "Outdoor")]
		Outdoor = 1,
	}
}
