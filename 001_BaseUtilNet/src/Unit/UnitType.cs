namespace BaseUtil.Net.Unit
{
	/// <summary>
	/// Unit of a value. Each member has a category entry in <see cref="UnitUtils"/>.
	/// None comes first, since default(UnitType) means no unit.
	/// </summary>
	public enum UnitType
	{
		None,
		Percent,
		EncoderTick,
		StepPerMillimeter,
		StepPerInch,
		StepPerMeter,
		Decibel,
		TenthOfDecibel,
		AmplitudeRatio,
		DecibelPerSecond,
		DecibelPerMicrosecond,
		Micrometer,
		Millimeter,
		Meter,
		Inch,
		TenthOfNanosecond,
		Nanosecond,
		Microsecond,
		Millisecond,
		Second,
		InchPerMicrosecond,
		InchPerSecond,
		MillimeterPerMicrosecond,
		MillimeterPerSecond,
		MeterPerSecond,
		Millidegree,
		Degree,
		Radian,
		Millihertz,
		Hertz,
		Kilohertz,
		Megahertz,
		Celsius,
		Fahrenheit,
		Kelvin,
		Voltage,
		GramPerCubicCentimeter,
		DecibelPerCentimeterPerMegahertz,
		DecibelPerMeter,
		DecibelPerInch,
		/// <summary>Virtual probe apertures, a count along the index axis (023's exports).</summary>
		Vpa,
		/// <summary>Hundredth of a decibel (gain sent to the FMC hardware).</summary>
		CentiDecibel,
		/// <summary>Thousandth of a decibel (TCG gains of the hardware).</summary>
		Millidecibel,
		/// <summary>Pulse widths reported by the device.</summary>
		Picosecond,
		/// <summary>Gain slope along the beam (002's compensation gain).</summary>
		DecibelPerMillimeter,
	}
}
