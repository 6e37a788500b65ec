namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
	using System;
	using System.Xml.Serialization;

	/// <summary>Reading type.</summary>
	[Serializable()]
	public enum ReadingType
	{
		/// <summary>dB difference between A-gate and reference.</summary>
		[XmlEnum(Name = "AdBA")]
		AdBA = 0,

		/// <summary>dB difference between A-gate and reference with repetition locked.</summary>
		[XmlEnum(Name = "AdBr")]
		AdBr = 1,

		/// <summary>dB difference between B-gate and reference.</summary>
		[XmlEnum(Name = "BdBB")]
		BdBB = 2,

		/// <summary>dB difference between B-gate and reference with repetition locked.</summary>
		[XmlEnum(Name = "BdBr")]
		BdBr = 3,

		/// <summary>Distance to reference.</summary>
		[XmlEnum(Name = "Dr")]
		Dr = 4,

		/// <summary>Distance to measure.</summary>
		[XmlEnum(Name = "Dm")]
		Dm = 5,

		/// <summary>Distance to measure with repetition locked.</summary>
		[XmlEnum(Name = "Dmr")]
		Dmr = 6,

		/// <summary>Amplitude and time of flight to reference.</summary>
		[XmlEnum(Name = "Ir")]
		Ir = 7,

		/// <summary>Amplitude and time of flight to measure.</summary>
		[XmlEnum(Name = "Im")]
		Im = 8,

		/// <summary>Amplitude and time of flight to measure with repetition locked.</summary>
		[XmlEnum(Name = "Imr")]
		Imr = 9,

		/// <summary>Peak to reference.</summary>
		[XmlEnum(Name = "Pr")]
		Pr = 10,

		/// <summary>Peak to measure.</summary>
		[XmlEnum(Name = "Pm")]
		Pm = 11,

		/// <summary>Peak to measure with repetition locked.</summary>
		[XmlEnum(Name = "Pmr")]
		Pmr = 12,

		/// <summary>Sound velocity to reference.</summary>
		[XmlEnum(Name = "Sr")]
		Sr = 13,

		/// <summary>Sound velocity to measure.</summary>
		[XmlEnum(Name = "Sm")]
		Sm = 14,

		/// <summary>Sound velocity to measure with repetition locked.</summary>
		[XmlEnum(Name = "Smr")]
		Smr = 15,

		/// <summary>Distance Time Of Flight Diffraction (TOFD) to reference.</summary>
		[XmlEnum(Name = "TOFDr")]
		TOFDr = 16,

		/// <summary>Distance Time Of Flight Diffraction (TOFD) to measure.</summary>
		[XmlEnum(Name = "TOFDm")]
		TOFDm = 17,

		/// <summary>Distance Time Of Flight Diffraction (TOFD) to measure with repetition locked.</summary>
		[XmlEnum(Name = "TOFDmr")]
		TOFDmr = 18,

		/// <summary>Time of flight to reference.</summary>
		[XmlEnum(Name = "Ur")]
		Ur = 19,

		/// <summary>Time of flight to measure.</summary>
		[XmlEnum(Name = "Um")]
		Um = 20,

		/// <summary>Time of flight to measure with repetition locked.</summary>
		[XmlEnum(Name = "Umr")]
		Umr = 21,

		/// <summary>Time of flight to maximum amplitude position with repetition locked.</summary>
		[XmlEnum(Name = "IUmr")]
		IUmr = 22,

		/// <summary>Percentage to reference.</summary>
		[XmlEnum(Name = "PercentR")]
		PercentR = 23,

		/// <summary>Percentage to measure.</summary>
		[XmlEnum(Name = "PercentM")]
		PercentM = 24,

		/// <summary>Percentage to measure with repetition locked.</summary>
		[XmlEnum(Name = "PercentMR")]
		PercentMR = 25,

		/// <summary>Echo dynamic to reference.</summary>
		[XmlEnum(Name = "PercentUr")]
		PercentUr = 26,

		/// <summary>Echo dynamic to measure.</summary>
		[XmlEnum(Name = "PercentUm")]
		PercentUm = 27,

		/// <summary>Corrosion thinning index.</summary>
		[XmlEnum(Name = "MaterialLoss")]
		MaterialLoss = 28,

		/// <summary>Minimum thickness.</summary>
		[XmlEnum(Name = "Tmin")]
		Tmin = 29,

		/// <summary>Worst thickness index.</summary>
		[XmlEnum(Name = "TminZ")]
		TminZ = 30,

		/// <summary>Angle of Tmin.</summary>
		[XmlEnum(Name = "AngleTmin")]
		AngleTmin = 31,

		/// <summary>Worst ray index.</summary>
		[XmlEnum(Name = "AngleTminZ")]
		AngleTminZ = 32,

		/// <summary>Worst index.</summary>
		[XmlEnum(Name = "ITmin")]
		ITmin = 33,

		/// <summary>Worst Z index.</summary>
		[XmlEnum(Name = "ITminZ")]
		ITminZ = 34,

		/// <summary>Worst surface.</summary>
		[XmlEnum(Name = "STmin")]
		STmin = 35,

		/// <summary>Worst surface index.</summary>
		[XmlEnum(Name = "STminZ")]
		STminZ = 36,

		/// <summary>A-Index.</summary>
		[XmlEnum(Name = "APercent")]
		APercent = 37,

		/// <summary>A-Index with repetition locked.</summary>
		[XmlEnum(Name = "APercentR")]
		APercentR = 38,

		/// <summary>B-Index.</summary>
		[XmlEnum(Name = "BPercent")]
		BPercent = 39,

		/// <summary>B-Index with repetition locked.</summary>
		[XmlEnum(Name = "BPercentR")]
		BPercentR = 40,

		/// <summary>Percentage of I gate.</summary>
		[XmlEnum(Name = "IPercent")]
		IPercent = 41,

		/// <summary>A-Index position.</summary>
		[XmlEnum(Name = "APosition")]
		APosition = 42,

		/// <summary>B-Index position.</summary>
		[XmlEnum(Name = "BPosition")]
		BPosition = 43,

		/// <summary>Position of I gate.</summary>
		[XmlEnum(Name = "IPosition")]
		IPosition = 44,

		/// <summary>A-end horizontal coordinate normal to the surface.</summary>
		[XmlEnum(Name = "DAPosition")]
		DAPosition = 45,

		/// <summary>B-end horizontal coordinate normal to the surface.</summary>
		[XmlEnum(Name = "DBPosition")]
		DBPosition = 46,

		/// <summary>A-end horizontal coordinate parallel to the surface.</summary>
		[XmlEnum(Name = "LAPosition")]
		LAPosition = 47,

		/// <summary>B-end horizontal coordinate parallel to the surface.</summary>
		[XmlEnum(Name = "LBPosition")]
		LBPosition = 48,

		/// <summary>A-end vertical coordinate.</summary>
		[XmlEnum(Name = "PAPosition")]
		PAPosition = 49,

		/// <summary>B-end vertical coordinate.</summary>
		[XmlEnum(Name = "PBPosition")]
		PBPosition = 50,

		/// <summary>A-end helicoidal around the tube coordinate.</summary>
		[XmlEnum(Name = "RAPosition")]
		RAPosition = 51,

		/// <summary>B-end helicoidal around the tube coordinate.</summary>
		[XmlEnum(Name = "RBPosition")]
		RBPosition = 52,

		/// <summary>A-end curvi-linear surface position.</summary>
		[XmlEnum(Name = "SAPosition")]
		SAPosition = 53,

		/// <summary>B-end curvi-linear surface position.</summary>
		[XmlEnum(Name = "SBPosition")]
		SBPosition = 54,

		/// <summary>Thickness.</summary>
		[XmlEnum(Name = "Thickness")]
		Thickness = 55,

		/// <summary>A-end subPosition.</summary>
		[XmlEnum(Name = "ViAPosition")]
		ViAPosition = 56,

		/// <summary>B-end subPosition.</summary>
		[XmlEnum(Name = "ViBPosition")]
		ViBPosition = 57,

		/// <summary>A-end surface subPosition.</summary>
		[XmlEnum(Name = "VsAPosition")]
		VsAPosition = 58,

		/// <summary>B-end surface subPosition.</summary>
		[XmlEnum(Name = "VsBPosition")]
		VsBPosition = 59,

		/// <summary>Position of I gate in water path.</summary>
		[XmlEnum(Name = "IwPosition")]
		IwPosition = 60,

		/// <summary>Area A.</summary>
		[XmlEnum(Name = "AWSA")]
		AWSA = 61,

		/// <summary>Area B.</summary>
		[XmlEnum(Name = "AWSB")]
		AWSB = 62,

		/// <summary>Area C.</summary>
		[XmlEnum(Name = "AWSC")]
		AWSC = 63,

		/// <summary>Area D.</summary>
		[XmlEnum(Name = "AWSD")]
		AWSD = 64,

		/// <summary>Spot cladding.</summary>
		[XmlEnum(Name = "AWSCL")]
		AWSCL = 65,

		/// <summary>A-scan RF percent curve.</summary>
		[XmlEnum(Name = "APercentCurve")]
		APercentCurve = 66,

		/// <summary>A-scan RF dB curve.</summary>
		[XmlEnum(Name = "AdBCurve")]
		AdBCurve = 67,

		/// <summary>A-scan Max percent curve.</summary>
		[XmlEnum(Name = "MaxAPercentCurve")]
		MaxAPercentCurve = 68,

		/// <summary>A-scan Max dB curve.</summary>
		[XmlEnum(Name = "MaxAdBCurve")]
		MaxAdBCurve = 69,

		/// <summary>B-scan RF percent curve.</summary>
		[XmlEnum(Name = "BPercentCurve")]
		BPercentCurve = 70,

		/// <summary>B-scan RF dB curve.</summary>
		[XmlEnum(Name = "BdBCurve")]
		BdBCurve = 71,

		/// <summary>B-scan Max percent curve.</summary>
		[XmlEnum(Name = "MaxBPercentCurve")]
		MaxBPercentCurve = 72,

		/// <summary>B-scan dB percent curve.</summary>
		[XmlEnum(Name = "MaxBdBCurve")]
		MaxBdBCurve = 73,

		/// <summary>Line Scan calibration envelope data</summary>
		[XmlEnum(Name = "ERS")]
		ERS = 74,

		/// <summary>Percentage of envelope at inspection position.</summary>
		[XmlEnum(Name = "EnvelopePercent")]
		EnvelopePercent = 75,

		/// <summary>Linear position of the inspection line in envelope coordinates.</summary>
		[XmlEnum(Name = "EnvelopePosition")]
		EnvelopePosition = 76,

		/// <summary>Ultrasonic threshold raised by 3dB for weld cap for Calibration Envelope.</summary>
		[XmlEnum(Name = "EnvelopeThreeDecibels")]
		EnvelopeThreeDecibels = 77,

		/// <summary>Ultrasonic threshold raised by 6dB for weld cap for Calibration Envelope.</summary>
		[XmlEnum(Name = "EnvelopeSixDecibels")]
		EnvelopeSixDecibels = 78,

		/// <summary>Ultrasonic threshold raised by 12dB for weld cap for Calibration Envelope.</summary>
		[XmlEnum(Name = "EnvelopeTwelveDecibels")]
		EnvelopeTwelveDecibels = 79,

		/// <summary>Ultrasonic threshold raised by 20dB for weld cap for Calibration Envelope.</summary>
		[XmlEnum(Name = "EnvelopeTwentyDecibels")]
		EnvelopeTwentyDecibels = 80,

		/// <summary>Lin to Log Scale factor for Log on A-scan envelope curves.</summary>
		[XmlEnum(Name = "ScaleFactor")]
		ScaleFactor = 81,

		/// <summary>TFM Reference X1 position.</summary>
		[XmlEnum(Name = "X1")]
		X1 = 82,

		/// <summary>TFM Reference X2 position.</summary>
		[XmlEnum(Name = "X2")]
		X2 = 83,

		/// <summary>TFM Reference thickness.</summary>
		[XmlEnum(Name = "L")]
		L = 84,

		/// <summary>TFM Reference doubled water path.</summary>
		[XmlEnum(Name = "Z1")]
		Z1 = 85,

		/// <summary>TFM Reference doubled water path.</summary>
		[XmlEnum(Name = "Z2")]
		Z2 = 86,

		/// <summary>TFM Reference material to water ratio.</summary>
		[XmlEnum(Name = "H")]
		H = 87,

		/// <summary>Pulse-Echo to pitch-catch ratio.</summary>
		[XmlEnum(Name = "htRatio")]
		htRatio = 88,

		/// <summary>Maximum amplitude of the gate.</summary>
		[XmlEnum(Name = "MaxPercent")]
		MaxPercent = 89,

		/// <summary>Amplitude of D gate.</summary>
		[XmlEnum(Name = "DMaxPercent")]
		DMaxPercent = 90,

		/// <summary>Amplitude of I gate.</summary>
		[XmlEnum(Name = "IMaxPercent")]
		IMaxPercent = 91,

		/// <summary>
		/// Lambda ratio of TCG reference for identification of the shear mode.
		/// In case of a longitudinal (P) beam, it gives : A-Wave / P-Wave.
		/// </summary>
		[XmlEnum(Name = "LambdaLongitudinal")]
		LambdaLongitudinal = 92,

		/// <summary>
		/// Lambda ratio of TCG reference for identification of the shear mode.
		/// In case of a Transversal (T) beam, it gives : T-wave / P-Wave.
		/// </summary>
		[XmlEnum(Name = "LambdaTransversal")]
		LambdaTransversal = 93,

		/// <summary>Distance to measure with repetition locked when in Inspection mode.</summary>
		[XmlEnum(Name = "IDmr")]
		IDmr = 94,

		/// <summary>Time of flight to reference thickness as Ur but in tofd units (microseconds).</summary>
		[XmlEnum(Name = "TOFUr")]
		TOFUr = 95,

		/// <summary>Time of flight to measure thickness as Um but in tofd units (microseconds).</summary>
		[XmlEnum(Name = "TOFUm")]
		TOFUm = 96,

		/// <summary>Time of flight to measure thickness as Umr but in tofd units (microseconds).</summary>
		[XmlEnum(Name = "TOFUmr")]
		TOFUmr = 97,

		/// <summary>
		/// Ultrasonic speed recalibrated at result even if the feature "continuous manual calibration" is disabled.
		/// </summary>
		[XmlEnum(Name = "SmrCSC")]
		SmrCSC = 98
	}
}
