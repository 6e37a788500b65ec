/*
 * Objective function for the wedge profiler fit. For candidate parameters it models the path from
 * each array element to the specimen surface and sums the absolute differences from the measured
 * lengths. Subclasses decide where the angle parameter comes from.
 */
using System.Collections.Generic;
using System;
using LibOptimization.Optimization;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	internal abstract class WedgeInterfaceCurveFunction : absObjectiveFunction
	{
		private readonly List<double> _x;
		private readonly List<double> _y;
		private readonly NominalValues _nominalValues;

		protected WedgeInterfaceCurveFunction(List<double> x, List<double> y, NominalValues nominalValues)
		{
			_x = x;
			_y = y;
			_nominalValues = nominalValues;
		}

		/// <summary>
		/// Only the count of _x is used; element i sits i pitches along the array at angle theta.
		/// Example: wedge length 0.04 and primary offset -0.01 give a width of -0.01 at i 0. With
		/// h1 0.01 and no radius, the length is about 0.0141.
		/// </summary>
		public override double F(List<double> x)
		{
			var result = 0.0;
			var h1 = x[0];
			var theta = GetThetaParameter(x);
			var wedgeLength = _nominalValues.WedgeLength;
			var primaryOffset = _nominalValues.NominalPrimaryOffset;
			var elementPitch = _nominalValues.ElementPitch;
			var radius = _nominalValues.SpecimenRadius ?? 0;

			for (var i = 0; i < _x.Count; i++)
			{
				// Adding the radius to the height and subtracting it afterwards measures the
				// distance to a circle of that radius; with radius 0 it is a straight distance.
				var sampleWidth = (wedgeLength / 2 - (wedgeLength + primaryOffset) - elementPitch * i * Math.Cos(theta));
				var sampleHeight = h1 + elementPitch * i * Math.Sin(theta) + radius;
				var length = Math.Sqrt(sampleWidth * sampleWidth + sampleHeight * sampleHeight) - radius;
				var yValue = _y[i];
				result += Math.Abs(length - yValue);
			}
			return result;
		}

		protected abstract double GetThetaParameter(List<double> x);

		/// <summary>
		/// No derivatives are supplied; the JADE optimizer works from F values alone.
		/// </summary>
		public override List<double> Gradient(List<double> x)
		{
			return null;
		}

		public override List<List<double>> Hessian(List<double> x)
		{
			return null;
		}
	}
}
