namespace ModelSetupHistory.V1_0R15.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Gate peak type.</summary>
	public enum GatePeakType
	{
		/// <summary>Highest peak above threshold.</summary>
		[XmlEnum(Name = "Highest")]
		Highest = 0,

		/// <summary>First peak that crosses the threshold.</summary>
		[XmlEnum(Name = "First")]
		First = 1,
	}
}
