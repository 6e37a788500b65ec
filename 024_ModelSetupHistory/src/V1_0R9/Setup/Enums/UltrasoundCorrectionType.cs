namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Ultrasound correction type.</summary>
	public enum UltrasoundCorrectionType
	{
		/// <summary>True depth.</summary>
		[XmlEnum(Name = "TrueDepth")]
		TrueDepth = 0,

		/// <summary>Half path.</summary>
		[XmlEnum(Name = "HalfPath")]
		HalfPath = 1,

		/// <summary>Full path.</summary>
		[XmlEnum(Name = "FullPath")]
		FullPath = 2,
	}
}
