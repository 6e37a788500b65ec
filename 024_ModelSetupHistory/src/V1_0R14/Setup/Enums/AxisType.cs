namespace ModelSetupHistory.V1_0R14.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Vertical axis type.</summary>
	public enum AxisType
	{
		/// <summary>Amplitude axis.</summary>
		[XmlEnum(Name = "Amplitude")]
		Amplitude = 0,

		/// <summary>Ultrasound axis.</summary>
		[XmlEnum(Name = "Ultrasound")]
		Ultrasound = 1,

		/// <summary>Scan axis.</summary>
		[XmlEnum(Name = "Scan")]
		Scan = 2,

		/// <summary>Index.</summary>
		[XmlEnum(Name = "Index")]
		Index = 3,

		/// <summary>Contexe refracted angles axis.</summary>
		[XmlEnum(Name = "ContextRefractedAnglesAngle")]
		ContextRefractedAnglesAngle = 4,

		/// <summary>VirtualProbeAperture.</summary>
		[XmlEnum(Name = "VirtualProbeApperture")]
		VirtualProbeApperture = 5,

		/// <summary>Volumetric depth axis.</summary>
		[XmlEnum(Name = "VolumetricDepth")]
		VolumetricDepth = 6,

		/// <summary>Volumetric scan axis.</summary>
		[XmlEnum(Name = "VolumetricScan")]
		VolumetricScan = 7,

		/// <summary>Volumetric index axis.</summary>
		[XmlEnum(Name = "VolumetricIndex")]
		VolumetricIndex = 8,
	}
}
