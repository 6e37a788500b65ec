namespace ModelSetupHistory.V1_0R15.Setup.Layout.Scan.Descriptors
{
	using System.Xml.Serialization;

	/// <summary>Palette type.</summary>
	public enum PaletteType
	{
		/// <summary>Amplitude.</summary>
		[XmlEnum(Name = "Amplitude")]
		Amplitude = 0,

		/// <summary>Position.</summary>
		[XmlEnum(Name = "Position")]
		Position = 1,

		/// <summary>Time of flight diffraction (TOFD) pallete.</summary>
		[XmlEnum(Name = "Tofd")]
		Tofd = 2,

		/// <summary>TFM Zone Of Influence.</summary>
		[XmlEnum(Name = "TFMZoneOfInfluence")]
		TFMZoneOfInfluence = 3,

		/// <summary>TFM Amplitude.</summary>
		[XmlEnum(Name = "TFMAmplitude")]
		TFMAmplitude = 4
	}
}
