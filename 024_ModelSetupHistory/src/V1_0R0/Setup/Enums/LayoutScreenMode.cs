namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary> Layout screen mode. </summary>
	public enum LayoutScreenMode
	{
		/// <summary> The full screen is rendered, as is. </summary>
		[XmlEnum(Name = "NormalScreen")]
		NormalScreen = 0,

		/// <summary> The layout is rendered in full screen. </summary>
		[XmlEnum(Name = "FullScreen")]
		FullScreen = 1,
	}
}
