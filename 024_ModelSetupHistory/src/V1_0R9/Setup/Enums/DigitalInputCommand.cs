namespace ModelSetupHistory.V1_0R9.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Digital Input Command.</summary>
	public enum DigitalInputCommand
	{
		/// <summary>Preset encoder 1.</summary>
		[XmlEnum(Name = "PresetEncoder1")]
		PresetEncoder1 = 0,

		/// <summary>Preset encoder 2.</summary>
		[XmlEnum(Name = "PresetEncoder2")]
		PresetEncoder2 = 1,

		/// <summary>Toggle acquisition analysis state.</summary>
		[XmlEnum(Name = "ToggleAcquisitionAnalysisState")]
		ToggleAcquisitionAnalysisState = 2,

		/// <summary>Enable firing.</summary>
		[XmlEnum(Name = "EnableFiring")]
		EnableFiring = 3,

		/// <summary>Save multiscan data</summary>
		[XmlEnum(Name = "SaveData")]
		SaveData = 4,

		/// <summary>Clear multiscan data</summary>
		[XmlEnum(Name = "ClearData")]
		ClearData = 5
	}
}
