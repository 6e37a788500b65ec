namespace ModelSetupHistory.V1_0R9.Setup.Layout.Scan.Descriptors
{
	using System.Xml.Serialization;

	/// <summary>Data type.</summary>
	public enum DataType
	{
		/// <summary>Amplitude.</summary>
		[XmlEnum(Name = "Amplitude")]
		Amplitude = 0,

		/// <summary>Position.</summary>
		[XmlEnum(Name = "Position")]
		Position = 1
	}
}
