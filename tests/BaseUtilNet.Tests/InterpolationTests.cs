/*
 * Checks spline, polynomial and two-point linear interpolation against values worked out by hand.
 */
using BaseUtil.Net.Math.Interpolation;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class InterpolationTests
	{
		[Fact]
		public void SplinePolynomialAndLinearEvaluate()
		{
			// 2.3125 matches a natural spline: the middle second derivative is 3, and on [1,2] at
			// 1.5 the terms are 0.0625 + 0.25 + 2.
			Assert.Equal(2.3125, CubicSpline.Interpolate(new double[] { 0, 1, 2 }, new double[] { 0, 1, 4 }).Evaluate(1.5), 10);
			Assert.Equal(9, Polynomial.Interpolate(new double[] { 0, 1, 2, 4 }, new double[] { 0, 1, 4, 16 }, 2).Evaluate(3), 8);
			Assert.Equal(2, Linear.Evaluate(0, 0, 2, 4, 1), 12);
		}
	}
}
