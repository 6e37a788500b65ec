namespace ModelSetupHistory.V1_0R15.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary> Layout group mode. </summary>
	public enum LayoutGroupMode
	{
		/// <summary> A group can only contain one element. </summary>
		[XmlEnum(Name = "Single")]
		Single = 0,

		/// <summary> A group can contain multiple elements. </summary>
		[XmlEnum(Name = "Multiple")]
		Multiple = 1,
	}
}
