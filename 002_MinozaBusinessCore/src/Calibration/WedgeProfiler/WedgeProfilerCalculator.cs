/*
 * Geometry helpers for wedge profiling, working in meters. They place a starting gate from nominal
 * values for flat or curved specimens and derive pocket position, profiled wedge height and length
 * from a fitted angle and first element height. They also measure the gap between a curved wedge
 * and a curved specimen, and fit a line through (context, value) points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	internal static class WedgeProfilerCalculator
	{
		/// <summary>
		/// Margin of 3 mm added before and after the expected interface echo when the gate is
		/// placed.
		/// </summary>
		private const double GateOffsetInMeter = 0.003;

		/// <summary>
		/// A specimen radius selects the curved-surface formula; otherwise the plate formula is
		/// used. Both convert their meter results to millimeters.
		/// </summary>
		public static void GetInitialGateParameters(NominalValues nominalValues, out double startInMillimeter, out double rangeInMillimeter)
		{
			if (nominalValues.SpecimenRadius.HasValue)
			{
				GetInitialGateParametersForCod(nominalValues, nominalValues.SpecimenRadius.Value, out startInMillimeter, out rangeInMillimeter);
			}
			else
			{
				GetInitialGateParametersForPlate(nominalValues, out startInMillimeter, out rangeInMillimeter);
			}
		}

		private static void GetInitialGateParametersForPlate(NominalValues nominalValues, out double startInMillimeter, out double rangeInMillimeter)
		{
			// Example: first element height 0.01, pitch 0.0006, 16 elements and 30 degrees give an
			// aperture of 0.009 and a rise of 0.0045. The gate then starts at 0.007 and ends at
			// 0.0175, which is 7 mm with a 10.5 mm range. The start is clamped at zero.
			var initialGateStart = Math.Max(0, nominalValues.NominalFirstElementHeightValue - GateOffsetInMeter);
			var height = nominalValues.ElementPitch * (nominalValues.ElementQuantity - 1);

			var marginAngle = Math.Sin(AngleConversion.ConvertDegreesToRadians(nominalValues.NominalAngleValue));
			var sinHeight = height * marginAngle;

			var initialGateEnd = nominalValues.NominalFirstElementHeightValue + sinHeight + GateOffsetInMeter;
			var range = initialGateEnd - initialGateStart;

			startInMillimeter = initialGateStart * 1000;
			rangeInMillimeter = range * 1000;
		}

		private static void GetInitialGateParametersForCod(NominalValues nominalValues,
			double radius,
			out double startInMillimeter,
			out double rangeInMillimeter)
		{
			var firstElementHeight = nominalValues.NominalFirstElementHeightValue;
			var wedgeMidpoint = nominalValues.NominalLength / 2.0;

			var deltaHeight = firstElementHeight - 0.0000;
			var deltaWidth = wedgeMidpoint - (nominalValues.NominalLength + nominalValues.NominalPrimaryOffset);

			// Path from the first element to the curved surface: the distance to the specimen
			// center minus the radius.
			var sampleStart = Math.Sqrt((deltaHeight + radius) * (deltaHeight + radius) + deltaWidth * deltaWidth) - radius - 0.0000;

			var theta = AngleConversion.ConvertDegreesToRadians(nominalValues.NominalAngleValue);
			var cos = Math.Cos(theta);
			var sin = Math.Sin(theta);

			var arrayTotalPerimeter = (nominalValues.ElementQuantity - 1) * nominalValues.ElementPitch;
			var width = cos * arrayTotalPerimeter;
			var height = sin * arrayTotalPerimeter;

			var sameHeightAsDeltaHeight = radius + firstElementHeight + height;
			var sampleEndHeight = wedgeMidpoint - (nominalValues.NominalLength + nominalValues.NominalPrimaryOffset + width);

			// Same measure for the last element, shifted across and up by the array aperture at
			// the nominal angle.
			var sampleEnd = Math.Sqrt(sameHeightAsDeltaHeight * sameHeightAsDeltaHeight + sampleEndHeight * sampleEndHeight) - radius - 0.0000;

			var startSample = Math.Max(0, sampleStart - GateOffsetInMeter);

			var sampleRange = sampleEnd + GateOffsetInMeter - startSample;

			startInMillimeter = startSample * 1000;
			rangeInMillimeter = sampleRange * 1000;
		}

		/// <summary>
		/// Projects the pocket depth along the wedge angle. The offset moves back by depth times
		/// sine, and the height rises by depth times cosine.
		/// </summary>
		public static (double Offset, double Height) GetPocketOffsets(NominalValues nominalValues, double angle, double firstElementHeight)
		{
			var angleInRadians = AngleConversion.ConvertDegreesToRadians(angle);

			var cos = Math.Cos(angleInRadians);
			var sin = Math.Sin(angleInRadians);

			var heightOffset = nominalValues.NominalPocketDepth * cos;
			var lengthOffset = nominalValues.NominalPocketDepth * sin;

			var pocketOffset = nominalValues.NominalPrimaryOffset - lengthOffset;
			var pocketHeight = firstElementHeight + heightOffset;
			return (pocketOffset, pocketHeight);
		}

		/// <summary>
		/// Starts from the measured first element height plus the nominal gap between the first
		/// element height and the wedge height. For a positive angle, proj is computed from the
		/// pocket position; when proj is negative, proj times the tangent (also negative) lowers
		/// the height. Angles of zero or less keep the plain sum.
		/// </summary>
		public static double GetProfiledWedgeHeight(NominalValues nominalValues, double angle, double firstElementHeight)
		{
			var angleInRadians = AngleConversion.ConvertDegreesToRadians(angle);
			var heightOffset = nominalValues.NominalHeight - nominalValues.NominalFirstElementHeightValue;
			var wedgeHeight = firstElementHeight + heightOffset;

			if (angle.IsGreaterThan(0))
			{
				var tanGamma = Math.Tan(angleInRadians);
				var (offset, height) = GetPocketOffsets(nominalValues, angle, firstElementHeight);
				var proj = (tanGamma * -offset - (wedgeHeight - height)) / tanGamma;
				if (proj < 0)
				{
					var addOn = proj * tanGamma;
					wedgeHeight += addOn;
				}
			}

			return wedgeHeight;
		}

		/// <summary>
		/// b is the pocket height minus the tangent times the nominal length plus the pocket
		/// offset. Only a negative b shortens the length, by b over the tangent; non-positive
		/// angles keep the nominal length.
		/// </summary>
		public static double GetProfiledWedgeLength(NominalValues nominalValues, double angle, double firstElementHeight)
		{
			var angleInRadians = AngleConversion.ConvertDegreesToRadians(angle);
			var wedgeLength = nominalValues.NominalLength;

			if (angle.IsGreaterThan(0))
			{
				var tanGamma = Math.Tan(angleInRadians);
				var (offset, height) = GetPocketOffsets(nominalValues, angle, firstElementHeight);
				var b = tanGamma * (height / tanGamma - (nominalValues.NominalLength + offset));
				if (b < 0)
				{
					var addOn = b / tanGamma;
					wedgeLength += addOn;
				}
			}

			return wedgeLength;
		}

		/// <summary>
		/// Returns null when half the wedge length exceeds the wedge radius, or the specimen radius
		/// in the inside case, because a square root of a negative value would be needed.
		/// </summary>
		public static double? GetGapInMeters(double specimenRadiusInMeters, double wedgeLengthInMeters, double wedgeRadiusInMeters)
		{
			// In a positive specimen outer diameter case, the radius of curvature of the wedge must be greater than or equal to the outer radius to be practical.
			// The gap should be considered for the case wedgeRadiusInMeters < specimenRadiusInMeters as a negative value. In this point, we need to
			// do the next control flow for sure to apply the correct formula.

			if (wedgeRadiusInMeters <= specimenRadiusInMeters)
			{
				return GetInsideGap(specimenRadiusInMeters, wedgeLengthInMeters, wedgeRadiusInMeters);
			}
			return GetOutsideGap(specimenRadiusInMeters, wedgeLengthInMeters, wedgeRadiusInMeters);
		}

		/// <summary>
		/// The gap is the wedge arc's sagitta minus the specimen arc's sagitta over the same chord
		/// l. It is never negative here, since r2 ≤ r1, and equal radii give 0.
		/// </summary>
		private static double? GetInsideGap(double r1, double l, double r2)
		{
			var r2SqrtArgument = (r1 * r1) - ((l / 2) * (l / 2));
			if (r2SqrtArgument < 0)
			{
				return null;
			}

			var r3SqrtArgument = (r2 * r2) - ((l / 2) * (l / 2));
			if (r3SqrtArgument < 0)
			{
				return null;
			}

			var gap = r2 - (r1 - Math.Sqrt(r2SqrtArgument) + Math.Sqrt(r3SqrtArgument));
			return gap;
		}

		private static double? GetOutsideGap(double r1, double l, double r2)
		{
			var r3SqrtArgument = (r2 * r2) - ((l / 2) * (l / 2));
			if (r3SqrtArgument < 0)
			{
				return null;
			}

			// r4 is the sagitta of the wedge arc over length l, and r5 is the hypotenuse of l/2
			// and r1 - r4. Example: r1 0.05, l 0.06 and r2 0.1 give r4 about 0.0046, r5 about
			// 0.0544 and a gap of about 0.0044.
			var r4 = r2 - Math.Sqrt(r3SqrtArgument);
			var r5SqrtArgument = ((l / 2) * (l / 2)) + ((r1 - r4) * (r1 - r4));
			if (r5SqrtArgument < 0)
			{
				return null;
			}

			var r5 = Math.Sqrt(r5SqrtArgument);
			var gap = r5 - r1;
			return gap;
		}

		/// <summary>
		/// Same least-squares normal equations as the delay calibration, returned as slope and
		/// intercept. Fewer than two points gives NotEnoughContextAboveGate with zero outputs.
		/// Equal x values leave both outputs at zero but still report Valid.
		/// </summary>
		public static WedgeProfilerCalibrationResultType LeastMeanSquareFit(IReadOnlyList<Tuple<uint, double>> points, out double slope, out double yOffset)
		{
			slope = 0;
			yOffset = 0;
			var len = points.Count;
			if (len < 2)
			{
				return WedgeProfilerCalibrationResultType.NotEnoughContextAboveGate;
			}

			var xk = 0.0;
			var yk = 0.0;
			var xkyk = 0.0;
			var xk2 = 0.0;

			foreach (var point in points)
			{
				var x = point.Item1;
				var y = point.Item2;
				xk += x;
				yk += y;
				xk2 += x * x;
				xkyk += x * y;
			}

			slope = 0;
			yOffset = 0;
			var firstEquationDenominator = xk * xk - len * xk2;
			if (!firstEquationDenominator.AreApproximatelyEqual(0))
			{
				slope = (xk * yk - len * xkyk) / firstEquationDenominator;
				yOffset = (xk * xkyk - xk2 * yk) / firstEquationDenominator;
			}

			return WedgeProfilerCalibrationResultType.Valid;
		}
	}
}
