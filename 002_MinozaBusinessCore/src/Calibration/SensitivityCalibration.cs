/*
 * Turns measured amplitudes into gain offsets that bring each context to a reference amplitude,
 * and interpolates such results over other contexts of the same group. Calibrate recalculates
 * offsets for the chosen contexts; NormalizeFromZero then shifts all offsets so the smallest is
 * zero and moves that amount into the group gain. Interpolate works on absolute gains (offset plus
 * group gain) and applies the same normalization. Both return a result flagged valid only when the
 * group gain and every returned offset fall within their bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Calibration
{
    internal static class SensitivityCalibration
    {
        public static SensitivityCalibrationResult Calibrate(ISensitivityCalibrationInputs inputs)
        {
            if (inputs.AmplitudeEnvelope == null)
            {
                throw new ArgumentNullException("AmplitudeEnvelope is required");
            }

            var targetAmplitude = inputs.ReferenceAmplitude.Value;
            if (Comparison.IsSmallerThanOrEqual(targetAmplitude, 0))
            {
                throw new ArgumentException("Reference amplitude must be a non null positive value");
            }


            // When ContextIds is given, contexts are taken in that order; when it is null, the
            // whole group is used in its list order.
            var contexts = inputs.ContextIds?.Select(contextId => inputs.TargetContextGroup.ContextCollection[contextId]).ToList();
            var concernedContexts = contexts ?? inputs.TargetContextGroup.Contexts;

            double[] contextsNewGainOffsets;
            if (inputs.Is2or3AnglesCalibration)
            {
                // In the two- or three-angle mode only the last concerned context is recalculated,
                // from the C-scan amplitude; the others keep their current offsets.
                var r1Amplitude = inputs.CScanAmplitudeValue.Value;

                if (Comparison.IsSmallerThanOrEqual(r1Amplitude, 0))
                {
                    throw new ArgumentException("Amplitude envelop must be all non null positive values");
                }

                contextsNewGainOffsets = concernedContexts.Select(context => context.GainOffset.Value).ToArray();
                contextsNewGainOffsets[concernedContexts.Count - 1] =
                    Decibel.CalculateNewGainToTargetAmplitude(concernedContexts.Last().GainOffset.Value, r1Amplitude,
                        targetAmplitude);
            }
            else
            {
                contextsNewGainOffsets =
                    concernedContexts.Select(
                        context =>
                        {
                            var calibratedAmplitude = inputs.AmplitudeEnvelope[new CScanDataIdentifier(context.ID)].Value;
                            if (Comparison.IsSmallerThanOrEqual(calibratedAmplitude, 0))
                            {
                                throw new ArgumentException("Amplitude envelop must be all non null positive values");
                            }

                            return Decibel.CalculateNewGainToTargetAmplitude(context.GainOffset.Value,
                                calibratedAmplitude, targetAmplitude);
                        }).ToArray();
            }

            // Starts from every context's current offset, and requires a positive envelope
            // amplitude for every context in the group, not only the concerned ones.
            var allGainOffsets = inputs.TargetContextGroup.ContextCollection.Values.Select(context =>
            {
                if (Comparison.IsSmallerThanOrEqual(inputs.AmplitudeEnvelope[new CScanDataIdentifier(context.ID)].Value, 0))
                {
                    //all r values must be positive
                    throw new ArgumentException("Amplitude envelop must be all non null positive values");
                }

                return context.GainOffset.Value;
            }).ToArray();

            int index = 0;
            // The new offsets are written into allGainOffsets at the slot numbered by each context
            // ID, in the order the concerned contexts were listed.
            foreach (var contextId in inputs.ContextIds ?? concernedContexts.Select(context => context.ID))
            {
                allGainOffsets[contextId] = contextsNewGainOffsets[index];
                index++;
            }

            var groupGain = inputs.TargetContextGroup.GroupGain.AcquisitionGain;

            var newGroupGain = groupGain.Value;
            // The shared minimum moves from the offsets into the group gain, so each context's
            // total gain stays the same: group 40 with offsets 3, -2 and 1 becomes group 38 with
            // offsets 5, 0 and 3.
            newGroupGain += NormalizeFromZero(allGainOffsets);

            var inGroupRange = RangeChecker.IsInRange(newGroupGain, groupGain.Minimum, groupGain.Maximum);
            // Each concerned context is checked against its own entry of allGainOffsets, by ID.
            var inContextRange = concernedContexts.All(context => RangeChecker.IsInRange(allGainOffsets[context.ID], context.GainOffset.Minimum, context.GainOffset.Maximum));

            // The returned dictionary holds only the concerned contexts, keyed by ID.
            return new SensitivityCalibrationResult(inGroupRange && inContextRange, inputs.TargetContextGroup, newGroupGain, Enumerable.Range(0, concernedContexts.Count).ToDictionary(i => concernedContexts[i].ID, i => allGainOffsets[concernedContexts[i].ID]));
        }

        public static SensitivityCalibrationResult Interpolate(IEnumerable<ISensitivityCalibrationResult> references,
            IReadOnlyList<uint> outContextIds)
        {
            // Each reference must be a SensitivityCalibrationResult or the cast throws, and an
            // empty sequence makes First throw.
            var resultsList = references.Select(input => (SensitivityCalibrationResult)input).ToList();
            var firstResult = resultsList.First();
            //verify same group, and merge new Ids
            if (resultsList.Any(r => r.TargetGroup != firstResult.TargetGroup))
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

            var targetGroup = firstResult.TargetGroup;

            var allContextIds = targetGroup.Contexts.Select(context => context.ID).ToList();

            // Each known offset becomes an absolute gain by adding its own result's Gain, so
            // references with different group gains can be combined; the entries are then sorted
            // by ID.
            var individualCGs = resultsList.SelectMany(r =>
                            r.GainOffsets.Select(g => new KeyValuePair<uint, double>(g.Key, g.Value + r.Gain)))
                        .OrderBy(cg => cg.Key).ToList();
            
            // Distinct compares IDs only, so the same ID with different gains fails
            // this check.
            if (individualCGs.Select(cg => cg.Key).Distinct().Count() != individualCGs.Count)
            {
                throw new ArgumentException("Contexts must be unique");
            }

            // IDs become positions in the group's Contexts list, the scale the spline is fitted
            // on; Interpolation needs at least two known entries.
            var knownContextIndexes = individualCGs.Select(cg => allContextIds.IndexOf(cg.Key)).ToList();
            var knownGainOffsets = individualCGs.Select(cg => cg.Value).ToList();
            var outContextIndexes = outContextIds.Select(id => allContextIds.IndexOf(id)).ToList();
            
            // Results come back in the order of outContextIds.
            var resultGainOffsets = Interpolation.InterpolateGainsOrDelays(knownContextIndexes, knownGainOffsets, outContextIndexes).ToArray();

            //normalize all values to be greater or equal to zero
            var newGroupGain = NormalizeFromZero(resultGainOffsets);

            var groupGain = targetGroup.GroupGain.AcquisitionGain;

            var inGroupRange = RangeChecker.IsInRange(newGroupGain, groupGain.Minimum, groupGain.Maximum);
            // Each requested context is paired with its interpolated offset by position, and
            // checked against its own bounds.
            var inContextRange = outContextIds.Select(id => targetGroup.ContextCollection[id]).Zip(resultGainOffsets, (context, gain) => RangeChecker.IsInRange(gain, context.GainOffset.Minimum, context.GainOffset.Maximum)).All(b => b);
            return new SensitivityCalibrationResult(inGroupRange && inContextRange, targetGroup, newGroupGain, Enumerable.Range(0, outContextIds.Count).ToDictionary(i => outContextIds[i], i => resultGainOffsets[i]));
        }

        /// <summary>
        /// Subtracts the minimum from every element in place and returns it, so callers see the
        /// shifted array and use the returned value as the gain taken out: 2, 5 and 3 become 0, 3
        /// and 1, and 2 is returned. An empty array makes Min throw.
        /// </summary>
        private static double NormalizeFromZero(double[] values)
        {
            var minGainOffset = values.Min();
            for (uint i = 0; i < values.Length; i++)
            {
                values[i] -= minGainOffset;
            }

            return minGainOffset;
        }
    }
}
