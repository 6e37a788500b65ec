/*
 * Feeds the same four values to three running-statistics implementations through IStatistics and
 * checks that they agree, and that an online statistic refuses to give a median.
 */
using System;
using BaseUtil.Net.Stats;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class StatisticsTests
	{
		[Fact]
		public void RunningStatisticsAgreeOnMeanDeviationAndRootMeanSquare()
		{
			IStatistics[] all = { new FastOnlineStatistics(), new WelfordOnlineStatistics(), new ShiftedOnlineStatistics() };
			foreach (var stats in all)
			{
				stats.Add(new double[] { 1001, 1002, 1003, 1004 });

				Assert.Equal(4, stats.Count());
				Assert.Equal(1002.5, stats.Mean(), 9);
				// This is the sample deviation: the squared deviations 2.25 + 0.25 + 0.25 + 2.25 =
				// 5, divided by n − 1 = 3, give a root of about 1.29099.
				Assert.Equal(1.29099, stats.StdDev(), 5);
				Assert.Equal(1001, stats.Min());
				Assert.Equal(1004, stats.Max());
				Assert.Equal(System.Math.Sqrt((1001.0 * 1001 + 1002.0 * 1002 + 1003.0 * 1003 + 1004.0 * 1004) / 4), stats.RootMeanSquare(), 8);
			}
		}

		[Fact]
		public void MedianOfAnOnlineStatisticIsNotSupported()
		{
			var stats = new WelfordOnlineStatistics();
			stats.Add(1);
			Assert.Throws<NotSupportedException>(() => stats.Median());
		}
	}
}
