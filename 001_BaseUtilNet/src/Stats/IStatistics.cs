/*
 * Declares an accumulator of double samples: reset, add one or many values, then query the count,
 * the last value and descriptive statistics such as mean, variance, median and mode.
 */
using System.Collections.Generic;

namespace BaseUtil.Net.Stats
{
	public interface IStatistics
	{
		void Reset();
		void Add(IEnumerable<double> values);
		void Add(double v);

		int Count();
		double LastKnown();

		double Max();
		double Min();
		double Mean();
		double Sum();
		double Variance();
		double StdDev();
		double Covariance();
		double Skewness();
		double Kurtosis();
		double RootMeanSquare();
		double StandardErrorOfMean();
		double CoefficientOfVariation();
		double Median();
		double Mode();
	}
}
