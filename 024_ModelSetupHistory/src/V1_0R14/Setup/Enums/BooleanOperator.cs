namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Boolean operator.</summary>
	public enum BooleanOperator
	{
		/// <summary>And.</summary>
		[XmlEnum(Name = "And")]
		And = 0,

		/// <summary>Or.</summary>
		[XmlEnum(Name = "Or")]
		Or = 1,
	}
}
