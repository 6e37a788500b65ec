namespace ModelSetupHistory.V1_0R15.Setup.Enums
{
	using System.Xml.Serialization;

	/// <summary>Layout type.</summary>
	public enum LayoutType
	{
		/// <summary>A-scan.</summary>
		[XmlEnum(Name = "A")]
		A = 0,

		/// <summary>B-scan.</summary>
		[XmlEnum(Name = "B")]
		B = 1,

		/// <summary>C-scan.</summary>
		[XmlEnum(Name = "C")]
		C = 2,

		/// <summary>R-scan.</summary>
		[XmlEnum(Name = "R")]
		R = 3,

		/// <summary>S-scan.</summary>
		[XmlEnum(Name = "S")]
		S = 4,

		/// <summary>A-scan and B-scan.</summary>
		[XmlEnum(Name = "AB")]
		AB = 5,

		/// <summary>A-scan and C-scan.</summary>
		[XmlEnum(Name = "AC")]
		AC = 6,

		/// <summary> A-scan at end given via roller encoder. </summary>
		[XmlEnum(Name = "AEnd")]
		AEnd = 7,

		/// <summary>A-scan and R-scan.</summary>
		[XmlEnum(Name = "AR")]
		AR = 8,

		/// <summary>A-scan and S-scan.</summary>
		[XmlEnum(Name = "AS")]
		AS = 9,

		/// <summary>A-scan, B-scan and S-scan.</summary>
		[XmlEnum(Name = "ABS")]
		ABS = 10,

		/// <summary>A-scan, C-scan and C-scan.</summary>
		[XmlEnum(Name = "ACC")]
		ACC = 11,

		/// <summary>A-scan, C-Scan and S-scan.</summary>
		[XmlEnum(Name = "ACS")]
		ACS = 12,

		/// <summary>A-scan, B-scan, C-scan and S-scan.</summary>
		[XmlEnum(Name = "ABCS")]
		ABCS = 13,

		/// <summary>A-scan, C-scan, R-scan and S-scan.</summary>
		[XmlEnum(Name = "ACRS")]
		ACRS = 14,

		/// <summary>A-scan with the Line Scan calibration envelope.</summary>
		[XmlEnum(Name = "ASCalibrationEnvelope")]
		ASCalibrationEnvelope = 15,

		/// <summary>TFM data End view.</summary>
		[XmlEnum(Name = "TFMEnd")]
		TFMEnd = 16,

		/// <summary>TFM data Top view.</summary>
		[XmlEnum(Name = "TFMTop")]
		TFMTop = 17,

		/// <summary>TFM data Side view.</summary>
		[XmlEnum(Name = "TFMSide")]
		TFMSide = 18,

		/// <summary>A-scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiAS")]
		MultiAS = 19,

		/// <summary>A-scan, B-scan, and C-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiABC")]
		MultiABC = 20,

		/// <summary>A-scan, B-scan, and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiABS")]
		MultiABS = 21,

		/// <summary>A-scan, C-scan, and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiACS")]
		MultiACS = 22,

		/// <summary>A-scan, TFM Side and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "TFMSideEnd")]
		TFMSideEnd = 23,

		/// <summary>A-scan, TFM Top and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "TFMTopEnd")]
		TFMTopEnd = 24,

		/// <summary>A-scan, TFM Top, TFM Side and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "TFMTopSideEnd")]
		TFMTopSideEnd = 25,

		/// <summary>TFM End and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiTFMEnd")]
		MultiTFMEnd = 26,

		/// <summary>TFM End, TFM Top and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiTFMTopEnd")]
		MultiTFMTopEnd = 27,

		/// <summary>TFM End, TFM Side and S-Scan in series with S-Scan layout in parallel.</summary>
		[XmlEnum(Name = "MultiTFMSideEnd")]
		MultiTFMSideEnd = 28,

		/// <summary>A-scan and TFM End.</summary>
		[XmlEnum(Name = "TFMAEnd")]
		TFMAEnd = 29,
	}
}
