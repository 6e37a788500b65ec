/*
 * Checks BaseUtil.Net.Math. It covers tolerant floating-point comparisons, used both as extension
 * methods and through object-typed overloads, and order-free list content equality. It also covers
 * clipping, rounding to a resolution, degree-to-radian conversion, cylindrical coordinates, and
 * 3-D cross products and angles.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class MathTests
	{
		[Fact]
		public void ComparesWithToleranceAsExtensionMethods()
		{
			// 0.1 + 0.2 is 0.30000000000000004 in binary floating point, so only a tolerant
			// comparison calls it 0.3. A 1e-9 gap is outside the default tolerance, while a 1e-15
			// gap passes with Comparison.DoublePrecision.
			Assert.True((0.1 + 0.2).AreApproximatelyEqual(0.3));
			Assert.False(1.0.AreApproximatelyEqual(1.0 + 1e-9));
			Assert.True(1.0.AreApproximatelyEqual(1.0 + 1e-15, BaseUtil.Net.Math.Comparison.DoublePrecision));
			// Content equality ignores order: {1, 2, 3} equals {3, 2, 1}.
			Assert.True(new List<int> { 1, 2, 3 }.IsContentEqual(new List<int> { 3, 2, 1 }));
			Assert.False(new List<int> { 1, 2 }.IsContentEqual(new List<int> { 1, 3 }));
			Assert.True((0.1 + 0.2).IsGreaterThanOrEqual(0.3) && (0.1 + 0.2).IsSmallerThanOrEqual(0.3));
			Assert.True(1.0.IsGreaterThan(0) && 1.0.IsSmallerThan(2) && 1.0.AreNotEqual(1.1));
			// In doubles, 0.3 % 0.1 is about 0.0999999 rather than zero, yet the test expects 0.3
			// to count as divisible by 0.1.
			Assert.True(0.3.IsDivisibleBy(0.1));
			Assert.Equal(2.0, 3.0.Clip(0, 2));
			// At a 0.1 step, 0.37 lies nearer 0.4 than 0.3.
			Assert.Equal(0.4, 0.37.RoundToResolution(0.1), 9);
			Assert.Equal(Math.PI, 180.0.ConvertDegreesToRadians(), 9);
		}

		[Fact]
		public void ObjectComparisonRefusesAValueThatIsNoNumber()
		{
			// A string and null have no typed overload, so the comparison is refused; boxed 1 and 1.0 still compare equal.
			Assert.Throws<NotSupportedException>(() => BaseUtil.Net.Math.Comparison.AreApproximatelyEqual((object)"1", (object)"1", (object)0));
			Assert.Throws<NotSupportedException>(() => BaseUtil.Net.Math.Comparison.IsSmallerThan(null, (object)1.0));
			Assert.True(BaseUtil.Net.Math.Comparison.AreApproximatelyEqual((object)1, (object)1.0));
		}

		[Fact]
		public void RoundsAndConvertsAnglesCoordinatesAndVectors()
		{
			// 3.3 is 0.2 from 3.5 and 0.3 from 3.0, so it rounds to 3.5.
			Assert.Equal(3.5, Rounding.RoundToResolution(3.3, 0.5), 12);
			Assert.Equal(System.Math.PI, AngleConversion.ConvertDegreesToRadians(180.0), 12);

			// (0, 2, 5) lies on the Y axis, so its radius in the XY plane is 2. The round trip
			// gives back X 0, Y 2 and Z 5 to 12 decimals.
			var polar = CoordinatesConversion.CartesianToCylindrical(new Point3D(0, 2, 5));
			var back = CoordinatesConversion.CylindricalToCartesian(polar);
			Assert.Equal(2, polar.Rho, 12);
			Assert.Equal(0, back.X, 12);
			Assert.Equal(2, back.Y, 12);
			Assert.Equal(5, back.Z, 12);

			var x = new Vector3D(1, 0, 0);
			var y = new Vector3D(0, 1, 0);
			// X cross Y is Z, and perpendicular unit vectors are π/2 apart.
			Assert.Equal(new Vector3D(0, 0, 1), x.CrossProduct(y));
			Assert.True(x.IsOrthogonal(y));
			Assert.Equal(System.Math.PI / 2, x.GetAngleWithOtherVectorInRadians(y), 12);
		}
	}
}
