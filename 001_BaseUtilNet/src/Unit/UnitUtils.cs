/*
 * Converts numbers between unit types. Each Convert overload returns the input unchanged when the
 * units are equal. A Temperature source goes through offset formulas, and decibel/amplitude-ratio
 * pairs go through logarithmic formulas. Every other pair is multiplied by a factor from a nested
 * switch table, which marks unsupported pairs with NaN. GetConversionFactor and
 * IsConversionPossible read that same table, one throwing and one returning false. The category
 * dictionary is consulted before either formula and throws for unlisted units. A separate table
 * splits each velocity unit into its length and time units.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Unit
{
	public static class UnitUtils
	{
		/// <summary>
		/// Throws NotSupportedException for a unit type missing from the category table, so every
		/// new UnitType needs an entry there.
		/// </summary>
		public static UnitCategory GetUnitTypeCategory(UnitType unitType)
		{
			UnitCategory result = UnitCategory.None;
			// An unlisted unit throws rather than falling back to None, so None is returned only
			// for units mapped to None in the table below.
			if (!_unitTypeCategories.TryGetValue(unitType, out result))
			{
				throw new NotSupportedException(string.Format("Cannot find unit category for {0}.", unitType.ToString()));
			}

			return result;
		}

		/// <summary>
		/// Only the Temperature category changes behaviour in Convert and IsConversionPossible.
		/// Which other pairs convert is decided by the factor switch, not by matching categories
		/// here. This is an internal mutable Dictionary, so code in the same assembly can add or
		/// replace entries.
		/// </summary>
		internal static Dictionary<UnitType, UnitCategory> _unitTypeCategories =
			new Dictionary<UnitType, UnitCategory>()
			{
				{ UnitType.None, UnitCategory.None },
				{ UnitType.Percent, UnitCategory.None },
				{ UnitType.EncoderTick, UnitCategory.None },
				{ UnitType.Vpa, UnitCategory.None },

				//  AmountPerDistanceType
				{ UnitType.StepPerMillimeter, UnitCategory.StepPerLength },
				{ UnitType.StepPerInch, UnitCategory.StepPerLength },
				{ UnitType.StepPerMeter, UnitCategory.StepPerLength },

				// AmplitudeGainType
				{ UnitType.Decibel, UnitCategory.AmplitudeGain },
				{ UnitType.TenthOfDecibel, UnitCategory.AmplitudeGain },
				{ UnitType.AmplitudeRatio, UnitCategory.AmplitudeGain },
				{ UnitType.CentiDecibel, UnitCategory.AmplitudeGain },
				{ UnitType.Millidecibel, UnitCategory.AmplitudeGain },

				// AmplitudeGainPerTimeType
				{ UnitType.DecibelPerSecond, UnitCategory.AmplitudeGainPerTime },
				{ UnitType.DecibelPerMicrosecond, UnitCategory.AmplitudeGainPerTime },

				// LengthTypes
				{ UnitType.Micrometer, UnitCategory.Length },
				{ UnitType.Millimeter, UnitCategory.Length },
				{ UnitType.Meter, UnitCategory.Length },
				{ UnitType.Inch, UnitCategory.Length },

				// DurationTypes
				{ UnitType.Picosecond, UnitCategory.Time },
				{ UnitType.TenthOfNanosecond, UnitCategory.Time },
				{ UnitType.Nanosecond, UnitCategory.Time },
				{ UnitType.Microsecond, UnitCategory.Time },
				{ UnitType.Millisecond, UnitCategory.Time },
				{ UnitType.Second, UnitCategory.Time },

				// Velocity
				{ UnitType.InchPerMicrosecond, UnitCategory.Velocity },
				{ UnitType.InchPerSecond, UnitCategory.Velocity },
				{ UnitType.MillimeterPerMicrosecond, UnitCategory.Velocity },
				{ UnitType.MillimeterPerSecond, UnitCategory.Velocity },
				{ UnitType.MeterPerSecond, UnitCategory.Velocity },

				// AngularMeasureType
				{ UnitType.Millidegree, UnitCategory.AngularMeasure },
				{ UnitType.Degree, UnitCategory.AngularMeasure },
				{ UnitType.Radian, UnitCategory.AngularMeasure },

				// FrequencyType
				{ UnitType.Millihertz, UnitCategory.Frequency },
				{ UnitType.Hertz, UnitCategory.Frequency },
				{ UnitType.Kilohertz, UnitCategory.Frequency },
				{ UnitType.Megahertz, UnitCategory.Frequency },

				// TemperatureType
				{ UnitType.Celsius, UnitCategory.Temperature },
				{ UnitType.Fahrenheit, UnitCategory.Temperature },
				{ UnitType.Kelvin, UnitCategory.Temperature },

				{ UnitType.Voltage, UnitCategory.Energy },

				// DensityType
				{ UnitType.GramPerCubicCentimeter, UnitCategory.Density },

				// AttenuationType
				{ UnitType.DecibelPerCentimeterPerMegahertz, UnitCategory.Attenuation },

				// AttenuationOverDistanceType
				{ UnitType.DecibelPerMeter, UnitCategory.AttenuationOverDistance },
				{ UnitType.DecibelPerInch, UnitCategory.AttenuationOverDistance },
				{ UnitType.DecibelPerMillimeter, UnitCategory.AttenuationOverDistance },
			};

		/// <summary>
		/// Returns the conversion factor to convert a variable from unit 'from' to unit 'to'.
		/// Returns NaN if the conversion is not possible.
		/// </summary>
		/// <param name="from">The UnitType to convert from.</param>
		/// <param name="to">The UnitType to convert to.</param>
		/// <returns>The conversion factor if both unit types are convertable. Otherwise returns NaN.</returns>
		private static double GetConversionFactorNoThrow(UnitType from, UnitType to)
		{
			// Each outer case picks the source unit and each inner case the target, and the result
			// is the multiplier giving value in target = value in source × factor. An inner switch
			// with no matching target breaks out of the outer switch and reaches the NaN at the
			// end. Source units with no case here, such as Vpa and all temperature units, reach
			// that NaN as well.
			switch (from)
			{
				#region PercentType , items to
				case UnitType.None:
					switch (to)
					{
						case UnitType.None:
							return 1;
					}
					break;
				case UnitType.Percent:
					switch (to)
					{
						case UnitType.Percent:
							return 1;
					}
					break;
				case UnitType.EncoderTick:
					switch (to)
					{
						case UnitType.EncoderTick:
							return 1;
					}
					break;
				#endregion

				#region AmountPerDistanceType, items to
				case UnitType.StepPerMillimeter:
					switch (to)
					{
						case UnitType.StepPerMillimeter:
							return 1;
						case UnitType.StepPerInch:
							// Per-length units scale opposite to length units. Because an inch
							// holds 25.4 millimeters, 10 steps per millimeter becomes 10 × 25.4 =
							// 254 steps per inch.
							return 25.4;
						case UnitType.StepPerMeter:
							return 1000;
					}
					break;
				case UnitType.StepPerInch:
					switch (to)
					{
						case UnitType.StepPerInch:
							return 1;
						case UnitType.StepPerMillimeter:
							// 0.0393701 is 1/25.4 rounded, so a round trip from per-millimeter to
							// per-inch and back gives 0.0393701 × 25.4 = 1.00000054 rather than
							// exactly 1. The other inch factors such as 39.3701 are rounded the
							// same way.
							return 0.0393701;
						case UnitType.StepPerMeter:
							return 39.3701;
					}
					break;
				case UnitType.StepPerMeter:
					switch (to)
					{
						case UnitType.StepPerInch:
							return 0.0254;
						case UnitType.StepPerMillimeter:
							return 0.001;
						case UnitType.StepPerMeter:
							return 1;
					}
					break;
				#endregion

				#region AmplitudeGainType, items to
				case UnitType.Decibel:
					switch (to)
					{
						case UnitType.Decibel:
							return 1;
						case UnitType.TenthOfDecibel:
							// The decibel variants differ only by powers of ten: 3 dB is 30
							// tenths, 300 centidecibels or 3000 millidecibels.
							return 10;
						case UnitType.CentiDecibel:
							return 100;
						case UnitType.Millidecibel:
							return 1000;
					}
					break;
				case UnitType.TenthOfDecibel:
					switch (to)
					{
						case UnitType.Decibel:
							return 0.1;
						case UnitType.TenthOfDecibel:
							return 1;
						case UnitType.CentiDecibel:
							return 10;
						case UnitType.Millidecibel:
							return 100;
					}
					break;
				case UnitType.CentiDecibel:
					switch (to)
					{
						case UnitType.Decibel:
							return 0.01;
						case UnitType.TenthOfDecibel:
							return 0.1;
						case UnitType.CentiDecibel:
							return 1;
						case UnitType.Millidecibel:
							return 10;
					}
					break;
				case UnitType.Millidecibel:
					switch (to)
					{
						case UnitType.Decibel:
							return 0.001;
						case UnitType.TenthOfDecibel:
							return 0.01;
						case UnitType.CentiDecibel:
							return 0.1;
						case UnitType.Millidecibel:
							return 1;
					}
					break;
				#endregion

				#region AmplitudeGainPerTimeType, items to
				case UnitType.DecibelPerSecond:
					switch (to)
					{
						case UnitType.DecibelPerSecond:
							return 1;
						case UnitType.DecibelPerMicrosecond:
							// A second holds a million microseconds, so a rate per microsecond is
							// a millionth of the same rate per second: 5 dB/s becomes 0.000005
							// dB/µs.
							return 0.000001;
					}
					break;
				case UnitType.DecibelPerMicrosecond:
					switch (to)
					{
						case UnitType.DecibelPerMicrosecond:
							return 1;
						case UnitType.DecibelPerSecond:
							return 1000000;
					}
					break;
				#endregion

				#region AmplitudeGainType
				// handled in seperate methods
				#endregion


				#region AttenuationOverDistanceType, items to
				case UnitType.DecibelPerMeter:
					// Attenuation per distance follows the per-length rule. An inch is 0.0254 m,
					// so 1 dB per meter is 0.0254 dB per inch.
					switch (to)
					{
						case UnitType.DecibelPerInch:
							return 0.0254;
						case UnitType.DecibelPerMeter:
							return 1;
						case UnitType.DecibelPerMillimeter:
							return 0.001;
					}
					break;
				case UnitType.DecibelPerInch:
					switch (to)
					{
						case UnitType.DecibelPerMeter:
							return 39.3701;
						case UnitType.DecibelPerInch:
							return 1;
						case UnitType.DecibelPerMillimeter:
							return 0.0393701;
					}
					break;
				case UnitType.DecibelPerMillimeter:
					switch (to)
					{
						case UnitType.DecibelPerMeter:
							return 1000;
						case UnitType.DecibelPerInch:
							return 25.4;
						case UnitType.DecibelPerMillimeter:
							return 1;
					}
					break;
				#endregion

				#region LengthTypes, items to
				case UnitType.Micrometer:
					switch (to)
					{
						case UnitType.Micrometer:
							return 1;
						case UnitType.Millimeter:
							return 0.001;
						case UnitType.Meter:
							return 0.000001;
						case UnitType.Inch:
							// Factors compose by multiplication: micrometer to inch is micrometer
							// to millimeter (0.001) times millimeter to inch (0.0393701).
							return 0.0000393701;
					}
					break;
				case UnitType.Millimeter:
					switch (to)
					{
						case UnitType.Micrometer:
							return 1000;
						case UnitType.Millimeter:
							return 1;
						case UnitType.Meter:
							return 0.001;
						case UnitType.Inch:
							return 0.0393701;
					}
					break;
				case UnitType.Meter:
					switch (to)
					{
						case UnitType.Micrometer:
							return 1000000;
						case UnitType.Millimeter:
							return 1000;
						case UnitType.Meter:
							return 1;
						case UnitType.Inch:
							return 39.3701;
					}
					break;
				case UnitType.Inch:
					switch (to)
					{
						case UnitType.Micrometer:
							return 25400;
						case UnitType.Millimeter:
							return 25.4;
						case UnitType.Meter:
							return 0.0254;
						case UnitType.Inch:
							return 1;
					}
					break;
				#endregion

				#region DurationTypes, items to
				case UnitType.Picosecond:
					switch (to)
					{
						case UnitType.Picosecond:
							return 1;
						case UnitType.TenthOfNanosecond:
							// A tenth of a nanosecond is 100 ps, so 250 ps × 0.01 = 2.5 tenths of
							// a nanosecond.
							return 0.01;
						case UnitType.Nanosecond:
							return 0.001;
						case UnitType.Microsecond:
							return 0.000001;
						case UnitType.Millisecond:
							return 0.000000001;
						case UnitType.Second:
							return 0.000000000001;
					}
					break;
				case UnitType.TenthOfNanosecond:
					switch (to)
					{
						case UnitType.Picosecond:
							return 100;
						case UnitType.TenthOfNanosecond:
							return 1;
						case UnitType.Nanosecond:
							return 0.1;
						case UnitType.Microsecond:
							return 0.0001;
						case UnitType.Millisecond:
							return 0.0000001;
						case UnitType.Second:
							return 0.0000000001;
					}
					break;
				case UnitType.Nanosecond:
					switch (to)
					{
						case UnitType.Picosecond:
							return 1000;
						case UnitType.TenthOfNanosecond:
							return 10;
						case UnitType.Nanosecond:
							return 1;
						case UnitType.Microsecond:
							return 0.001;
						case UnitType.Millisecond:
							return 0.000001;
						case UnitType.Second:
							return 0.000000001;
					}
					break;
				case UnitType.Microsecond:
					switch (to)
					{
						case UnitType.Picosecond:
							return 1000000;
						case UnitType.TenthOfNanosecond:
							return 10000;
						case UnitType.Nanosecond:
							return 1000;
						case UnitType.Microsecond:
							return 1;
						case UnitType.Millisecond:
							return 0.001;
						case UnitType.Second:
							return 0.000001;
					}
					break;
				case UnitType.Millisecond:
					switch (to)
					{
						case UnitType.Picosecond:
							return 1000000000;
						case UnitType.TenthOfNanosecond:
							return 10000000;
						case UnitType.Nanosecond:
							return 1000000;
						case UnitType.Microsecond:
							return 1000;
						case UnitType.Millisecond:
							return 1;
						case UnitType.Second:
							return 0.001;
					}
					break;
				case UnitType.Second:
					switch (to)
					{
						case UnitType.Picosecond:
							return 1000000000000;
						case UnitType.TenthOfNanosecond:
							return 10000000000;
						case UnitType.Nanosecond:
							return 1000000000;
						case UnitType.Microsecond:
							return 1000000;
						case UnitType.Millisecond:
							return 1000;
						case UnitType.Second:
							return 1;
					}
					break;
				#endregion

				#region VelocityTypes, items to
				case UnitType.MillimeterPerMicrosecond:
					switch (to)
					{
						case UnitType.MillimeterPerMicrosecond:
							return 1;
						case UnitType.MillimeterPerSecond:
							// Velocity factors combine a length factor with a time factor.
							// Millimeter per microsecond to millimeter per second multiplies by
							// the million microseconds in a second, so 0.5 mm/µs becomes 500,000
							// mm/s. To inch per second the factor is 0.0393701 × 1,000,000 =
							// 39370.1.
							return 1000000;
						case UnitType.MeterPerSecond:
							return 1000;
						case UnitType.InchPerMicrosecond:
							return 0.0393701;
						case UnitType.InchPerSecond:
							return 39370.1;
					}
					break;
				case UnitType.MillimeterPerSecond:
					switch (to)
					{
						case UnitType.MillimeterPerMicrosecond:
							return 0.000001;
						case UnitType.MillimeterPerSecond:
							return 1;
						case UnitType.MeterPerSecond:
							return 0.001;
						case UnitType.InchPerMicrosecond:
							return 0.00000003937;
						case UnitType.InchPerSecond:
							return 0.0393701;
					}
					break;
				case UnitType.MeterPerSecond:
					switch (to)
					{
						case UnitType.MillimeterPerMicrosecond:
							return 0.001;
						case UnitType.MillimeterPerSecond:
							return 1000;
						case UnitType.MeterPerSecond:
							return 1;
						case UnitType.InchPerMicrosecond:
							return 0.00003937;
						case UnitType.InchPerSecond:
							return 39.37;
					}
					break;
				case UnitType.InchPerMicrosecond:
					switch (to)
					{
						case UnitType.MillimeterPerMicrosecond:
							return 25.4;
						case UnitType.MillimeterPerSecond:
							return 25400000;
						case UnitType.MeterPerSecond:
							return 25400;
						case UnitType.InchPerMicrosecond:
							return 1;
						case UnitType.InchPerSecond:
							return 1000000;
					}
					break;
				case UnitType.InchPerSecond:
					switch (to)
					{
						case UnitType.MillimeterPerMicrosecond:
							return 0.0000254;
						case UnitType.MillimeterPerSecond:
							return 25.4;
						case UnitType.MeterPerSecond:
							return 0.0254;
						case UnitType.InchPerMicrosecond:
							return 0.000001;
						case UnitType.InchPerSecond:
							return 1;
					}
					break;
				#endregion

				#region AngularMeasureType, items to
				case UnitType.Millidegree:
					switch (to)
					{
						case UnitType.Millidegree:
							return 1;
						case UnitType.Degree:
							return 0.001;
						case UnitType.Radian:
							// Radian literals carry more digits than a double holds and are
							// rounded to the nearest double. This one is π/180000, and the Degree
							// factor below is π/180.
							return 0.000017453292519943296266666666666667;
					}
					break;
				case UnitType.Degree:
					switch (to)
					{
						case UnitType.Millidegree:
							return 1000;
						case UnitType.Degree:
							return 1;
						case UnitType.Radian:
							return 0.0174532925199432957692369076848861;
					}
					break;
				case UnitType.Radian:
					switch (to)
					{
						case UnitType.Millidegree:
							// This factor is 1000 times the Radian-to-Degree factor, so 1 rad is
							// about 57.2958 degrees, or about 57295.8 millidegrees.
							return 57295.77951308232;
						case UnitType.Degree:
							return 57.295779513082320876798154814105;
						case UnitType.Radian:
							return 1;
					}
					break;
				#endregion

				#region FrequencyType, items to
				case UnitType.Millihertz:
					switch (to)
					{
						case UnitType.Millihertz:
							return 1;
						case UnitType.Hertz:
							return 0.001;
						case UnitType.Kilohertz:
							return 0.000001;
						case UnitType.Megahertz:
							// Frequency units step by powers of 1000: 2,500,000 mHz × 0.000000001
							// = 0.0025 MHz.
							return 0.000000001;
					}
					break;
				case UnitType.Hertz:
					switch (to)
					{
						case UnitType.Millihertz:
							return 1000;
						case UnitType.Hertz:
							return 1;
						case UnitType.Kilohertz:
							return 0.001;
						case UnitType.Megahertz:
							return 0.000001;
					}
					break;
				case UnitType.Kilohertz:
					switch (to)
					{
						case UnitType.Millihertz:
							return 1000000;
						case UnitType.Hertz:
							return 1000;
						case UnitType.Kilohertz:
							return 1;
						case UnitType.Megahertz:
							return 0.001;
					}
					break;
				case UnitType.Megahertz:
					switch (to)
					{
						case UnitType.Millihertz:
							return 1000000000;
						case UnitType.Hertz:
							return 1000000;
						case UnitType.Kilohertz:
							return 1000;
						case UnitType.Megahertz:
							return 1;
					}
					break;
				#endregion

				#region TemperatureType
				// handled in seperate methods
				#endregion
				#region EnergyType,items to
				case UnitType.Voltage:
					// Voltage, density, attenuation and amplitude ratio convert only to themselves
					// through this table; any other target reaches NaN.
					switch (to)
					{
						case UnitType.Voltage:
							return 1;
					}
					break;
				#endregion

				#region DensityType,items to
				case UnitType.GramPerCubicCentimeter:
					switch (to)
					{
						case UnitType.GramPerCubicCentimeter:
							return 1;
					}
					break;
				#endregion

				#region AttenuationType,items to
				case UnitType.DecibelPerCentimeterPerMegahertz:
					switch (to)
					{
						case UnitType.DecibelPerCentimeterPerMegahertz:
							return 1;
					}
					break;
				#endregion

				#region AmplitudeRatio,items to
				// AmplitudeRatio paired with Decibel or TenthOfDecibel is not a linear factor.
				// Convert and IsConversionPossible route those pairs to the decibel helper before
				// this table is consulted.
				case UnitType.AmplitudeRatio:
					switch (to)
					{
						case UnitType.AmplitudeRatio:
							return 1;
					}
					break;
					#endregion
			}

			// NaN is the no-conversion marker. NaN compares unequal to everything, including
			// itself, so callers must test it with double.IsNaN, as GetConversionFactor and
			// IsConversionPossible do.
			return double.NaN;
		}

		/// <summary>
		/// Temperature scales have offsets, so one factor cannot express them. Examples: 100 °C
		/// gives 100 × 1.8 + 32 = 212 °F, and 32 °F gives (32 + 459.67) / 1.8 = 273.15 K. A
		/// non-temperature target, or a source outside these three units, throws
		/// NotSupportedException.
		/// </summary>
		private static double ConvertTemperature(double value, UnitType from, UnitType to)
		{
			switch (from)
			{
				case UnitType.Celsius:
					switch (to)
					{
						case UnitType.Celsius:
							return value;
						case UnitType.Fahrenheit:
							return (value * 1.8) + 32;
						case UnitType.Kelvin:
							return value + 273.15;
					}
					break;
				case UnitType.Fahrenheit:
					switch (to)
					{
						case UnitType.Celsius:
							return (value - 32) / 1.8;
						case UnitType.Fahrenheit:
							return value;
						case UnitType.Kelvin:
							return (value + 459.67) / 1.8;
					}
					break;
				case UnitType.Kelvin:
					switch (to)
					{
						case UnitType.Celsius:
							return value - 273.15;
						case UnitType.Fahrenheit:
							return (value * 1.8) - 459.67;
						case UnitType.Kelvin:
							return value;
					}
					break;
			}
			throw new NotSupportedException(string.Format("Cannot convert {0} to {1}.", from.ToString(), to.ToString()));
		}

		/// <summary>
		/// Decibels and amplitude ratio are related by dB = 20 × log10(ratio), so 20 dB gives
		/// 10^(20/20) = 10. Tenths are divided by 10 first, so 200 tenths also gives 10. In
		/// reverse, following Math.Log10, a ratio of 0 gives negative infinity and a negative ratio
		/// gives NaN. Only the four pairs of AmplitudeRatio with Decibel or TenthOfDecibel are
		/// handled; anything else throws.
		/// </summary>
		private static double ConvertDecibelsRatio(double value, UnitType from, UnitType to)
		{
			switch (from)
			{
				case UnitType.TenthOfDecibel:
					switch (to)
					{
						case UnitType.AmplitudeRatio:
							return System.Math.Pow(10, (value / 10 / 20d));
					}
					break;
				case UnitType.Decibel:
					switch (to)
					{
						case UnitType.AmplitudeRatio:
							return System.Math.Pow(10, (value / 20d));
					}
					break;
				case UnitType.AmplitudeRatio:
					switch (to)
					{
						case UnitType.Decibel:
							return (20 * System.Math.Log10(value));
						case UnitType.TenthOfDecibel:
							return (20 * System.Math.Log10(value) * 10);
					}
					break;
			}

			throw new NotSupportedException(string.Format("Cannot convert {0} to {1}.", from.ToString(), to.ToString()));
		}

		public static double GetConversionFactor(UnitType from, UnitType to)
		{
			// Temperature and decibel/ratio pairs have no entry in the factor table, so they throw
			// here, even with the same temperature unit on both sides, although Convert handles
			// them.
			double factor = GetConversionFactorNoThrow(from, to);
			if (double.IsNaN(factor))
				throw new NotSupportedException(string.Format("Cannot get conversion factor to convert {0} to {1}.", from.ToString(), to.ToString()));

			return factor;
		}

		public static double Convert(this double value, UnitType from, UnitType to)
		{
			// Equal units return before the category lookup, so even a unit missing from the
			// category table converts to itself.
			if (from == to)
				return value;

			// Only the source's category is checked here. A temperature source with a
			// non-temperature target reaches ConvertTemperature and throws there. This branch must
			// come before the factor path because the factor table has no temperature entries.
			if (UnitUtils.GetUnitTypeCategory(from) == UnitCategory.Temperature)
				return ConvertTemperature(value, from, to);

			if(IsDecibelAmplitudeConversion(from, to))
				return ConvertDecibelsRatio(value, from, to);

			// Any pair left over must be in the factor table, or GetConversionFactor throws
			// NotSupportedException. Example: 2 mm to micrometers is 2 × 1000 = 2000.
			double factor = GetConversionFactor(from, to);
			return value * factor;

		}
		
		private static bool IsDecibelAmplitudeConversion(UnitType from, UnitType to)
		{
			// The check is symmetric, but CentiDecibel and Millidecibel are not included. Their
			// pairs with AmplitudeRatio fall through to the factor table and are unsupported.
			bool decibelToAmplitude = ((from == UnitType.AmplitudeRatio) && (to == UnitType.Decibel)) || ((from == UnitType.Decibel) && (to == UnitType.AmplitudeRatio));
			bool tenthDecibelToAmplitude = ((from == UnitType.AmplitudeRatio) && (to == UnitType.TenthOfDecibel)) || ((from == UnitType.TenthOfDecibel) && (to == UnitType.AmplitudeRatio));

			return tenthDecibelToAmplitude || decibelToAmplitude;
		}

		public static float Convert(float value, UnitType from, UnitType to)
		{
			if (from == to)
				return value;

			if (UnitUtils.GetUnitTypeCategory(from) == UnitCategory.Temperature)
			{
				// The float is widened to double for the formula and narrowed back, so precision
				// is lost only at the final cast.
				double v = ConvertTemperature(value, from, to);
				return (float)v;
			}

			if (IsDecibelAmplitudeConversion(from, to))
				return (float)ConvertDecibelsRatio(value, from, to);
		
			
			double factor = GetConversionFactor(from, to);
			return (float)(value * factor);
		}

		public static int Convert(int value, UnitType from, UnitType to)
		{
			if (from == to)
				return value;

			if (UnitUtils.GetUnitTypeCategory(from) == UnitCategory.Temperature)
				return (int)ConvertTemperature(value, from, to);

			if (IsDecibelAmplitudeConversion(from, to))
				return (int)ConvertDecibelsRatio(value, from, to);

			// The int cast truncates toward zero: 3 mm to inch is 3 × 0.0393701 = 0.118, which
			// returns 0. A result outside the int range gives an unspecified value in an unchecked
			// context.
			double factor = GetConversionFactor(from, to);
			return (int)(value * factor);
		}

		public static T Convert<T>(T value, UnitType from, UnitType to)
		{
			if (from == to)
				return value;

			// Any T that Convert.ChangeType can turn into a double is accepted. Types that do not
			// implement IConvertible make ChangeType throw InvalidCastException.
			var v = System.Convert.ChangeType(value, typeof(double));
			if (v == null)
				throw new NotSupportedException("Unsupported type for convert: " + typeof(T).Name);

			double retValue;

			if (UnitUtils.GetUnitTypeCategory(from) == UnitCategory.Temperature)
			{
				retValue = ConvertTemperature((double)v, from, to);
			}
			else if (IsDecibelAmplitudeConversion(from, to))
			{
				retValue = ConvertDecibelsRatio((double)v, from, to);
			}
			else
			{
				double factor = GetConversionFactor(from, to);
				retValue = factor * (double)v;
			}
			
			// For integer targets, ChangeType rounds rather than truncates. For int, 2.7 becomes 3
			// and 2.5 becomes 2 (ties go to even), whereas the int overload returns 2 for both.
			// Results outside the target's range throw OverflowException.
			return (T)System.Convert.ChangeType(retValue, typeof(T));
		}

		public static bool IsConversionPossible(UnitType from, UnitType to)
		{
			// Both units must be temperatures here, so a temperature-to-length query returns false
			// instead of throwing as Convert does. The second lookup runs only when the first unit
			// is a temperature, and either lookup still throws for a unit absent from the category
			// table.
			if (UnitUtils.GetUnitTypeCategory(from) == UnitCategory.Temperature && UnitUtils.GetUnitTypeCategory(to) == UnitCategory.Temperature)
				return true;

			if (IsDecibelAmplitudeConversion(from, to))
				return true;

			// Equal units get no special case here. A unit with no self-entry in the factor table,
			// such as Vpa, reports false even though Convert returns its value unchanged.
			return !double.IsNaN(GetConversionFactorNoThrow(from, to));
		}


		/// <summary>
		/// The keys are exactly the five velocity units of the category table, each mapped to the
		/// length and time units whose ratio it represents.
		/// </summary>
		private static Dictionary<UnitType, VelocityDefinition> _velocityDefinitions =
			new Dictionary<UnitType, VelocityDefinition>()
			{
				{UnitType.InchPerMicrosecond, new VelocityDefinition(UnitType.Inch, UnitType.Microsecond)},
				{UnitType.InchPerSecond, new VelocityDefinition(UnitType.Inch, UnitType.Second)},
				{UnitType.MeterPerSecond, new VelocityDefinition(UnitType.Meter, UnitType.Second)},
				{UnitType.MillimeterPerMicrosecond, new VelocityDefinition(UnitType.Millimeter, UnitType.Microsecond)},
				{UnitType.MillimeterPerSecond, new VelocityDefinition(UnitType.Millimeter, UnitType.Second)},
			};

		/// <summary>
		/// Pairs the numerator length unit with the denominator time unit of a velocity.
		/// </summary>
		public class VelocityDefinition
		{
			public UnitType LengthType;
			public UnitType TimeType;

			public VelocityDefinition(UnitType lengthType, UnitType timeType)
			{
				LengthType = lengthType;
				TimeType = timeType;
			}

		}

		/// <summary>
		/// Throws NotSupportedException for any unit that is not a velocity listed in the
		/// definition table.
		/// </summary>
		public static VelocityDefinition GetVelocityInformation(UnitType velocity)
		{
			UnitUtils.VelocityDefinition result;

			// The returned instance is the one stored in the shared table, not a copy. Assigning
			// its public fields changes what every later call returns for that unit.
			if (!_velocityDefinitions.TryGetValue(velocity, out result))
			{
				throw new NotSupportedException(string.Format("Cannot get velocity information for {0}.", velocity.ToString()));
			}

			return result;
		}
	}
}
