/*
 * Computes per-context beam delays for a wedge-delay calibration and interpolates delays between
 * earlier results. Calibrate turns a measured echo time into one delay sample per context by
 * removing the group's wedge delay. It can smooth the samples with a straight-line fit over
 * context IDs, then subtracts each context's target value and range-checks the delays. Interpolate
 * merges the delay maps of several results for one group and fills in the requested contexts by
 * their position within that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Calibration
{
	/// Perform calibration against the average theoretical echo time in wedge using the measured time
	internal static class WedgeDelayCalibration
	{
		/// <summary>
		/// Exactly one timing source must be set. PositionEnvelope gives a value per context and
		/// MeasuredEchoTime gives one value shared by all contexts. If both are null or both are
		/// set, the method throws.
		/// </summary>
		public static WedgeDelayCalibrationResult Calibrate(IWedgeDelayCalibrationInputs inputs)
		{
			if (inputs.PositionEnvelope == null && inputs.MeasuredEchoTime == null)
			{
				throw new ArgumentNullException("PositionEnvelope is required or must use full path time mode (SetTarget)");
			}
			if (inputs.PositionEnvelope != null && inputs.MeasuredEchoTime != null)
			{
				throw new InvalidOperationException("Must choose between position envelope or full path time mode (SetTarget)");
			}

			// With explicit IDs the contexts are sorted by ascending ID and looked up in the
			// group. Without IDs the group's own context order is used. An ID missing from the
			// collection fails at lookup.
			IReadOnlyList<IContext> contexts = inputs.ContextIds?.OrderBy(id => id).Select(contextId => inputs.TargetContextGroup.ContextCollection[contextId]).ToList()
						?? inputs.TargetContextGroup.Contexts;
			// Fitting is done only when the whole group is calibrated; a partial selection keeps
			// its raw samples even with more than two contexts.
			var wedgeDelayChanged = inputs.ContextIds == null || contexts.Count == inputs.TargetContextGroup.Contexts.Count;
			var wedgeDelay = inputs.TargetContextGroup.WedgeDelay.Value.Convert(inputs.TargetContextGroup.WedgeDelay.Unit, UnitType.Second);
			// Samples are in seconds, because wedgeDelay is converted to seconds before
			// GetDelaySample runs.
			var delaySamples = contexts.Select(GetDelaySample).ToArray();
			double[] delaySampleBeamDelayPairs;
			// The line fit needs more than two contexts; with one or two, each sample passes
			// straight through.
			if (wedgeDelayChanged && contexts.Count > 2)
			{
				double[] divisorsToVariable = null;
				double[] addendsToVariable = null;
				// True-depth mode removes the beam delay and then scales the rest by the cosine of
				// the refracted angle, so the fit runs on depth-projected values. The divisors are
				// kept so the scaling can be undone after the fit.
				if (inputs.IsTrueDepthMode)
				{
					addendsToVariable = new double[contexts.Count];
					for (var i = 0; i < addendsToVariable.Length; ++i)
					{
						var context = contexts[i];
						addendsToVariable[i] = context.BeamDelay.Convert(UnitType.Microsecond, UnitType.Second);
						delaySamples[i] -= addendsToVariable[i];
					}
					divisorsToVariable = new double[delaySamples.Length];
					for (var i = 0; i < delaySamples.Length; ++i)
					{
						var beamRefractedAngle = contexts[i].BeamPositioning.RefractedAngle;
						// Angles at or beyond 90 degrees give a cosine of zero or less. Those
						// samples stay unscaled and, after the fit, take their beam delay alone.
						var cos = divisorsToVariable[i] = Math.Cos(beamRefractedAngle.Convert(UnitType.Degree, UnitType.Radian));
						if (cos > 0)
						{
							delaySamples[i] *= cos;
						}
					}
				}
				else
				{
					addendsToVariable = new double[contexts.Count];
					for (int i = 0; i < addendsToVariable.Length; i++)
					{
						var context = contexts[i];
						addendsToVariable[i] = context.BeamDelay.Convert(UnitType.Microsecond, UnitType.Second);
						delaySamples[i] -= addendsToVariable[i];
					}
				}

				// Context ID is the x value, so the fit assumes delays lie on a line in ID order.
				// For IDs 1, 2, 3 with samples 2, 4, 6 the fitted values are again 2, 4, 6, while
				// noisy samples are pulled onto the best line.
				delaySampleBeamDelayPairs = LeastMeanSquareFit(contexts.Select(c => ((double)c.ID)).ToList(), delaySamples);
				if (divisorsToVariable != null)
				{
					for (int i = 0; i < delaySamples.Length; ++i)
					{
						var divisor = divisorsToVariable[i];
						if (divisor > 0)
						{
							// Reverses the depth scaling: the fitted value is divided by the
							// cosine, then the beam delay taken out before the fit is added back.
							delaySampleBeamDelayPairs[i] = delaySampleBeamDelayPairs[i] / divisor + addendsToVariable[i];
						}
						else
						{
							delaySampleBeamDelayPairs[i] = addendsToVariable[i];
						}
					}
				}
				else
				{
					for (int i = 0; i < delaySamples.Length; ++i)
					{
						delaySampleBeamDelayPairs[i] += addendsToVariable[i];
					}
				}
			}
			else
			{
				delaySampleBeamDelayPairs = delaySamples;
			}

			var resultBeamDelays = new double[delaySampleBeamDelayPairs.Length];
			for (int i = 0; i < delaySampleBeamDelayPairs.Length; i++)
			{
				// Each TargetEchoDistances entry is read by context ID and subtracted from the
				// delay in seconds; a missing ID throws.
				resultBeamDelays[i] = delaySampleBeamDelayPairs[i] - inputs.TargetEchoDistances[contexts[i].ID];
			}

			// The flag is true only when every delay, converted back to microseconds, lies within
			// its context's BeamDelayMinimum and BeamDelayMaximum. The dictionary maps context ID
			// to delay in seconds.
			return new WedgeDelayCalibrationResult(contexts.Zip(resultBeamDelays, (context, delay) => RangeChecker.IsInRange(delay.Convert(UnitType.Second, UnitType.Microsecond), context.BeamDelayMinimum, context.BeamDelayMaximum)).All(b => b), inputs.TargetContextGroup, Enumerable.Range(0, contexts.Count).ToDictionary(i => contexts[i].ID, i => resultBeamDelays[i]));

			double GetDelaySample(IContext context)
			{
				// When PositionEnvelope is null the null-conditional chain yields null, and the
				// coalesce below falls back to MeasuredEchoTime.
				var positionEnvelope = inputs.PositionEnvelope?[new CScanDataIdentifier(context.ID)].Value;
				var delayMinusWedgeDelay = positionEnvelope - wedgeDelay;
				var result = delayMinusWedgeDelay ?? (inputs.MeasuredEchoTime.Value - wedgeDelay);
				return result;
			}
		}

		/// <summary>
		/// Ordinary least-squares line through (x, y), returned as the fitted y for each x rather
		/// than as slope and intercept. Example: x 1, 2, 3 and y 2, 4, 6 give Σx 6, Σy 12, Σx² 14
		/// and Σxy 28. The denominator is 36 - 42 = -6, the slope (72 - 84) / -6 = 2 and the
		/// intercept (168 - 168) / -6 = 0.
		/// </summary>
		public static double[] LeastMeanSquareFit(IReadOnlyList<double> x, IReadOnlyList<double> y)
		{
			var count = x.Count;
			if (count < 2)
			{
				throw new ArgumentException("At least 2 elements to fit!");
			}

			if (count != y.Count)
			{
				throw new ArgumentException("x and y element count mismatch");
			}

			var sumOfScansPosition = 0.0;
			var sumOfMeasuredDelay = 0.0;
			var accumulatedMeasuredDelayInTheNextScan = 0.0;
			var accumulatedScansPositionInQuadrature = 0.0;

			for (var i = 0; i < x.Count; i++)
			{
				sumOfScansPosition += x[i];
				sumOfMeasuredDelay += y[i];
				accumulatedScansPositionInQuadrature += x[i] * x[i];
				accumulatedMeasuredDelayInTheNextScan += x[i] * y[i];
			}

			var angularCoefficient = 0.0;
			var linearCoefficient = 0.0;

			// This is the negative of the usual n·Σx² − (Σx)², and both numerators are negated to
			// match. When all x are equal it is near zero, both coefficients stay 0 and every
			// fitted value is 0.
			var denominator = (sumOfScansPosition * sumOfScansPosition) - (count * accumulatedScansPositionInQuadrature);
			if (!Comparison.AreApproximatelyEqual(denominator, 0))
			{
				angularCoefficient = ((sumOfScansPosition * sumOfMeasuredDelay) - (count * accumulatedMeasuredDelayInTheNextScan)) / denominator;
				linearCoefficient = ((sumOfScansPosition * accumulatedMeasuredDelayInTheNextScan) - (accumulatedScansPositionInQuadrature * sumOfMeasuredDelay)) / denominator;
			}

			var calculatedDelays = new double[x.Count];
			for (var i = 0; i < x.Count; i++)
			{
				calculatedDelays[i] = (x[i] * angularCoefficient) + linearCoefficient;
			}

			return calculatedDelays;
		}

		/// <summary>
		/// References are cast to WedgeDelayCalibrationResult, so other implementations of the
		/// interface fail the cast. A null outContextIds means every context of the group.
		/// </summary>
		public static WedgeDelayCalibrationResult Interpolate(IEnumerable<IWedgeDelayCalibrationResult> references, IReadOnlyList<uint> outContextIds)
		{
			var referenceList = references.Select(input => ((WedgeDelayCalibrationResult) input)).ToList();
			if (referenceList.Count < 2)
			{
				throw new ArgumentException("At least two results are required");
			}

			var firstResult = referenceList.First();
			if (referenceList.Any(r => !ReferenceEquals(r.TargetGroup, firstResult.TargetGroup)))
			{
				throw new ArgumentException("Same group is expected");
			}

			if (outContextIds == null)
			{
				outContextIds = firstResult.TargetGroup.Contexts.Select(context => context.ID).ToList();
			}
			else if (outContextIds.Count == 0)
			{
				throw new ArgumentException("Nothing to interpolate");
			}

			var group = firstResult.TargetGroup;
			var allContextIds = group.Contexts.Select(context => context.ID).ToList();
			// Delay maps from all references are merged and sorted by context ID; a context
			// appearing in two references throws.
			var inputContextIdPairs = referenceList.SelectMany(r => r.BeamDelays).OrderBy(cg => cg.Key).ToList();
			if (inputContextIdPairs.Select(cg => cg.Key).Distinct().Count() != inputContextIdPairs.Count)
			{
				throw new ArgumentException("Contexts must be unique");
			}

			// Interpolation works on positions in the group's context list, not on ID values; an
			// ID outside the group maps to -1 through IndexOf.
			var inputIndices = inputContextIdPairs.Select(cg => allContextIds.IndexOf(cg.Key)).ToList();
			var gains = inputContextIdPairs.Select(cg => cg.Value).ToList();
			var outIndices = outContextIds.Select(id => allContextIds.IndexOf(id)).ToList();
			var resultDelays = Interpolation.InterpolateGainsOrDelays(inputIndices, gains, outIndices);
			// Uses the same in-range test and ID-to-delay map as Calibrate, built for the
			// requested output IDs in the order given.
			var result = new WedgeDelayCalibrationResult(
				outContextIds.Select(id => group.ContextCollection[id]).Zip(resultDelays, (context, delay) => RangeChecker.IsInRange(delay.Convert(UnitType.Second, UnitType.Microsecond), context.BeamDelayMinimum, context.BeamDelayMaximum)).All(b => b),
				group,
				Enumerable.Range(0, outContextIds.Count).ToDictionary(i => outContextIds[i], i => resultDelays[i]));
			return result;
		}
	}
}
