/*
 * Holds the target context group and a bounded compensation gain in dB per millimeter, which
 * starts at 0 and has an upper bound computed from the group's gain headroom and the spread of its
 * beam delays.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore.Calibration
{
    public class CompensationGainInputs : ICompensationGainInputs
    {
        public CompensationGainInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
        {
            if (targetContextGroup == null)
            {
                throw new ArgumentNullException(nameof(targetContextGroup));
            }

            TargetContextGroup = targetContextGroup;

            // TargetContextGroup must be assigned first, because the bound calculation reads it.
            var compensationGainMaximum = GetCompensationGainMaximumBoundary();

            CompensationGain = new BoundedValueBuilder<double>(nameof(CompensationGainInputs))
                .SetFullBoundary(0, compensationGainMaximum)
                .SetValue(0)
                .SetUnitType(UnitType.DecibelPerMillimeter)
                .BuildResult();
        }

        private double GetCompensationGainMaximumBoundary()
        {
            var groupGainAmplitude = TargetContextGroup.GroupGain.AcquisitionGain.Value;

            var delaysList = TargetContextGroup.Contexts.Select(context => context.BeamDelay).ToList();
            var minimumBeamDelay = delaysList.Min();
            var maximumBeamDelay = delaysList.Max();

            // Divides the headroom by the delay spread: maximum 80, current 50 and delays spanning
            // 10 give a bound of 3. A zero spread is clamped to 0.001, giving 30000 instead of a
            // division by zero, and an empty context list makes Min throw.
            return (TargetContextGroup.GroupGain.AcquisitionGain.Maximum - groupGainAmplitude) /
                   Math.Max(maximumBeamDelay - minimumBeamDelay, 0.001);
        }

        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; }
        public IBoundedValue<double> CompensationGain { get; }
    }
}
