/*
 * Tests the interval types: point counts and index conversion on stepped ranges, intersection of
 * intervals with open ends, and how bounded intervals clamp or refit their minimum, maximum and
 * step.
 */
using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Interval;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class IntervalTests
	{
		[Fact]
		public void AxisAndDiscreteIntervalCountTheirPoints()
		{
			// From 0 to 10 in steps of 0.5 there are 10 / 0.5 + 1 = 21 points, both ends included.
			var axis = DiscreteAxis.CreateStartEnd(0, 10, 0.5);
			Assert.Equal(21, axis.Count);
			Assert.Equal(10, axis.End, 12);

			var interval = new DiscreteClosedInterval(0, 10, 2.5);
			Assert.Equal(5, interval.Count);
			// Index 3 is 0 + 3 × 2.5 = 7.5; going back, 7.4 / 2.5 = 2.96 maps to index 3.
			Assert.Equal(7.5, interval.ToValue(3), 12);
			Assert.Equal(3, interval.ToCount(7.4));
			Assert.Throws<ArgumentOutOfRangeException>(() => interval.ChangeBoundaries(0, 10, -1));
		}

		[Fact]
		public void IntervalsSharingAnOpenedLowerBoundaryIntersect()
		{
			var wide = new Interval(0, 2, BoundaryOpenness.Opened, BoundaryOpenness.Opened);
			var narrow = new Interval(0, 1, BoundaryOpenness.Opened, BoundaryOpenness.Closed);

			Assert.True(wide.HasIntersectionWith(narrow));
			// The intersection takes its shared lower end 0, which stays opened, and its upper end
			// 1 from the narrower interval.
			var intersection = wide.IntersectionWith(narrow);
			Assert.Equal(0, intersection.LowerBoundary);
			Assert.Equal(1, intersection.UpperBoundary);
			Assert.Equal(BoundaryOpenness.Opened, intersection.LowerBoundaryOpenness);
		}

		[Fact]
		public void ClosedIntervalKeepsMinimumBelowMaximum()
		{
			var interval = new ClosedInterval<double>(5, 2, 0, 10);
			Assert.Equal(2, interval.Minimum.Value);

			// The maximum is never set below the current minimum of 2 and never above the upper
			// bound of 10.
			interval.SetMaxValue(1);
			Assert.Equal(2, interval.Maximum.Value);

			interval.SetMaxValue(20);
			Assert.Equal(10, interval.Maximum.Value);
		}

		[Fact]
		public void DiscreteIntervalFitsTheStepToItsEnds()
		{
			// The requested step of 2.6 gives 10 / 2.6 ≈ 3.85, which is fitted to 4 steps of 2.5,
			// so the interval has 5 points.
			var interval = new BoundedValueDiscreteClosedInterval<double>(0, 10, 0, 100, 2, 100, 1, 2.6);
			Assert.Equal(5, interval.Count.Value);
			Assert.Equal(2.5, interval.Step.Value, 12);

			// A step of 5 splits 0 to 10 into 2 steps, giving 3 points, and the maximum stays at
			// 10.
			interval.SetStepValue(5);
			Assert.Equal(3, interval.Count.Value);
			Assert.Equal(10, interval.Maximum.Value, 12);

			interval.SetMinMaxStepValues(0, 4, 1);
			Assert.Equal(5, interval.Count.Value);
			Assert.Throws<ArgumentException>(() => interval.SetMinMaxStepValues(0, 4, 3));
		}
	}
}
