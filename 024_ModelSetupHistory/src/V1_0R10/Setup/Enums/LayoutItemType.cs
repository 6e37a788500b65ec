namespace ModelSetupHistory.V1_0R10.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary> Layout item type. </summary>
	public enum LayoutItemType
	{
		/// <summary> Scan area element. </summary>
		[XmlEnum(Name = "ScanArea")]
		ScanArea = 0,

		/// <summary> Splitter element. </summary>
		[XmlEnum(Name = "Splitter")]
		Splitter = 1,
	}
}
