namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Thickness limit type.</summary>
	public enum ThicknessLimitType
	{
		/// <summary>Maximum thickness.</summary>
		[XmlEnum(Name = "Maximum")]
		Maximum = 0,

		/// <summary>Minimum thickness.</summary>
		[XmlEnum(Name = "Minimum")]
		Minimum = 1,
	}
}
