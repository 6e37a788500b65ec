namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Cursor moving mode.</summary>
	public enum CursorMovingMode
	{
		/// <summary>Individual.</summary>
		[XmlEnum(Name = "Individual")]
		Individual = 0,

		/// <summary>Paired.</summary>
		[XmlEnum(Name = "Paired")]
		Paired = 1,
	}
}
