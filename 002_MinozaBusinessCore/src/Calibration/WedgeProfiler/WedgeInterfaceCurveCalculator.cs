/*
 * Fits the first element height, and the wedge angle when needed, to measured interface path
 * lengths. The constructor picks a one- or two-parameter objective and builds a bounded JADE
 * optimizer from LibOptimization. Calculate runs that optimizer and maps its outcome to a profiler
 * result type. With fewer than two samples nothing is built, and Calculate reports too little data
 * with zero outputs.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using LibOptimization.Optimization;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	internal class WedgeInterfaceCurveCalculator
	{
		private readonly clsOptDEJADE _optimizer;
		private readonly bool _hasEnoughData;
		private readonly bool _hasToCalculateAngle;

		public WedgeInterfaceCurveCalculator(List<double> x, List<double> y, NominalValues nominalValues)
		{
			var listSize = x.Count;
			if (listSize < 2)
			{
				_hasEnoughData = false;
				return;
			}

			_hasEnoughData = true;

			// The angle is fitted only when the nominal angle is non-zero; a flat wedge fits
			// height alone.
			_hasToCalculateAngle = !nominalValues.NominalAngleValue.AreApproximatelyEqual(0.0);
			var curveFunction = GetCurveFunction(_hasToCalculateAngle, x, y, nominalValues);
			_optimizer = GetOptimizer(_hasToCalculateAngle, curveFunction);
		}

		public WedgeProfilerCalibrationResultType Calculate(out double h1, out double angle)
		{
			if (!_hasEnoughData)
			{
				h1 = angle = 0;
				return WedgeProfilerCalibrationResultType.NotEnoughContextAboveGate;
			}

			_optimizer.DoIteration(0);
			h1 = _optimizer.Result[ 0];
			// Result[0] is the height; Result[1] exists only in the two-parameter case and is in
			// radians.
			angle = _hasToCalculateAngle ? AngleConversion.ConvertRadiansToDegrees(_optimizer.Result[1]) : 0;

			// An optimizer error is reported as UnableToCalculateAngle even when only height was
			// fitted.
			return _optimizer.IsRecentError() ? WedgeProfilerCalibrationResultType.UnableToCalculateAngle : WedgeProfilerCalibrationResultType.Valid;

		}

		private static WedgeInterfaceCurveFunction GetCurveFunction(bool hasToCalculateAngle,
			List<double> x,
			List<double> y,
			NominalValues nominalValues)
		{
			WedgeInterfaceCurveFunction ret;
			if (hasToCalculateAngle)
			{
				ret = new WedgeInterfaceCurveFunction2D(x, y, nominalValues);
			}
			else
			{
				ret = new WedgeInterfaceCurveFunction1D(x, y, nominalValues);
			}

			return ret;
		}

		private static clsOptDEJADE GetOptimizer(bool hasToCalculateAngle, absObjectiveFunction optFunction)
		{
			var result = new clsOptDEJADE(optFunction);
			if (hasToCalculateAngle)
			{
				// Height is searched from 0 to 2 and the angle from -90 to 90 degrees, given in
				// radians. The bounds are assigned before Init runs.
				result.LowerBounds = new[] {0.0, -Math.PI / 2};
				result.UpperBounds = new[] {2.0, Math.PI / 2};
			}
			else
			{
				result.LowerBounds = new[] { 0.0 };
				result.UpperBounds = new[] { 2.0 };
			}
			result.Init();

			return result;
		}
	}
}
