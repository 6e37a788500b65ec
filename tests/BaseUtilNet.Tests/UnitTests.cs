/*
 * Checks BaseUtil.Net.Unit conversions between lengths, times, gains and gain rates. It also
 * checks that a pair of units of different kinds is refused and that every UnitType value has a
 * category.
 */
using System;
using BaseUtil.Net.Unit;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class UnitTests
	{
		[Fact]
		public void ConvertsLengthsGainsAndRejectsImpossiblePairs()
		{
			Assert.Equal(1.0, UnitUtils.Convert(25.4, UnitType.Millimeter, UnitType.Inch), 5);
			// 0.393701 is 10 / 25.4, ten millimetres in inches, so a converter built with (Inch,
			// Millimeter) converts here from its second unit to its first.
			Assert.Equal(0.393701, new UnitConverter<double>(UnitType.Inch, UnitType.Millimeter).Convert(10), 6);
			// 6 dB as an amplitude ratio is 10^(6/20) ≈ 1.9953, and a ratio of 2 is 20·log10(2) ≈
			// 6.0206 dB.
			Assert.Equal(1.9953, UnitUtils.Convert(6.0, UnitType.Decibel, UnitType.AmplitudeRatio), 4);
			Assert.Equal(6.0206, Decibel.CalculateGain(2.0), 4);
			Assert.Throws<NotSupportedException>(() => UnitUtils.Convert(1.0, UnitType.Millimeter, UnitType.Second));
			Assert.Equal(2.5, 2500.0.Convert(UnitType.Picosecond, UnitType.Nanosecond), 9);
			Assert.Equal(4000, UnitUtils.Convert(40.0, UnitType.Decibel, UnitType.CentiDecibel), 9);
			Assert.Equal(0.5, UnitUtils.Convert(500.0, UnitType.Millidecibel, UnitType.Decibel), 9);
		}

		[Fact]
		public void ConvertsGainPerTimeBetweenSecondsAndMicroseconds()
		{
			// A second holds a million microseconds: 2,000,000 dB per second is 2 dB per microsecond.
			Assert.Equal(2.0, UnitUtils.Convert(2000000.0, UnitType.DecibelPerSecond, UnitType.DecibelPerMicrosecond), 9);
			Assert.Equal(2000000.0, UnitUtils.Convert(2.0, UnitType.DecibelPerMicrosecond, UnitType.DecibelPerSecond), 3);
		}

		[Fact]
		public void EveryUnitTypeHasACategoryAndNoneIsTheDefault()
		{
			foreach (UnitType unit in Enum.GetValues(typeof(UnitType)))
			{
				// The loop only checks that no value makes GetUnitTypeCategory throw.
				UnitUtils.GetUnitTypeCategory(unit);
			}

			// default(UnitType) is the value 0, so None has to be 0.
			Assert.Equal(UnitType.None, default(UnitType));
		}
	}
}
