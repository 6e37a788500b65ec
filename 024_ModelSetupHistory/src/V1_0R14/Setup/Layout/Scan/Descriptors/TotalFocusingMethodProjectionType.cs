namespace ModelSetupHistory.V1_0R14.Setup.Layout.Scan.Descriptors
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Total Focusing Method Projection Type.</summary>
	public enum TotalFocusingMethodProjectionType
	{
		/// <summary>End</summary>
		[XmlEnum(Name = "End")]
		End = 0,

		/// <summary>Top</summary>
		[XmlEnum(Name = "Top")]
		Top = 1,

		/// <summary>Side</summary>
		[XmlEnum(Name = "Side")]
		Side = 2
	}
}
