/*
 * Drives a compensation gain, in decibels and bounded from zero, that spreads gain offsets over a
 * context group's contexts in proportion to each context's beam delay above the smallest one.
 * Setting the bounded value writes the offsets. The upper bound is recomputed whenever the context
 * selection or the group's acquisition gain changes, so the largest offset cannot exceed the gain
 * headroom left. Dispose must be called to detach the acquisition gain handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore.Calibration
{
    public class CalibrationInputsWithCompensationGain : IDisposable
    {
        private double _compensationGainValue;
        private readonly BoundedValue<double> _compensationGain;
        /// <summary>
        /// Null selects every context in the group.
        /// </summary>
        private IEnumerable<uint> _contextIds;

        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        public IEnumerable<uint> ContextIds
        {
            get => _contextIds;
            set
            {
                _contextIds = value;
                UpdateMaximumGain();
            }
        }

        public IBoundedValue<double> CompensationGain => _compensationGain;

        public CalibrationInputsWithCompensationGain(IPhasedArrayConventionalContextGroup contextGroup, IEnumerable<uint> contextIds)
        {
            TargetContextGroup = contextGroup;
            _contextIds = contextIds;

            double maximum = GetCompensationGainMaximumBoundary(contextGroup, ContextIds);

            _compensationGain = new BoundedValueBuilder<double>()
               .SetFullBoundary(0, maximum)
               .SetValue(() => _compensationGainValue, SetCompensationGain)
               .SetUnitType(UnitType.Decibel)
               .BuildResult();

            // Keeps the maximum in step with the group gain; the handler is removed again in
            // Dispose.
            contextGroup.GroupGain.AcquisitionGain.ValueChanged += OnGroupGainChanged;
        }

        private void SetCompensationGain(double value)
        {
            _compensationGainValue = value;
            IReadOnlyList<IContext> contexts = _contextIds?.Select(contextId => TargetContextGroup.ContextCollection[contextId]).ToList() ?? TargetContextGroup.Contexts;
            double[] currents = contexts.Select(context => context.BeamDelay).ToArray();
            // Shifts delays so the smallest becomes zero, which makes that context's offset zero
            // whatever the gain; e.g. delays 2, 3.5 and 5 become 0, 1.5 and 3, and a gain of 4
            // gives offsets 0, 6 and 12.
            NormalizeFromZero(currents);

            for (var index = 0; index < contexts.Count; index++)
            {
                contexts[index].GainOffset.Value = currents[index] * value;
            }
        }

        private static void NormalizeFromZero(double[] values)
        {
            double offset = values.Min();
            for (uint i = 0; i < values.Length; i++)
            {
                values[i] -= offset;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                TargetContextGroup.GroupGain.AcquisitionGain.ValueChanged -= OnGroupGainChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void OnGroupGainChanged(object sender, EventArgs e)
        {
            UpdateMaximumGain();
        }

        private void UpdateMaximumGain()
        {
            _compensationGain.Maximum = GetCompensationGainMaximumBoundary(TargetContextGroup, _contextIds);
        }

        /// <summary>
        /// Divides the headroom between the acquisition maximum and its current value by the delay
        /// spread; e.g. maximum 80, current 50 and delays 2 to 5 give 30 / 3 = 10, at which the
        /// largest offset equals the headroom.
        /// </summary>
        private static double GetCompensationGainMaximumBoundary(IPhasedArrayConventionalContextGroup contextGroup, IEnumerable<uint> contextIds)
        {
            double backupGain = contextGroup.GroupGain.AcquisitionGain.Value;
            IEnumerable<double> contextCurrents = contextIds?.Select(contextId => contextGroup.ContextCollection[contextId].BeamDelay).ToList() ?? contextGroup.ContextCollection.Values.Select(context => context.BeamDelay).ToList();
            // Min and Max throw on an empty selection.
            double minimumCurrent = contextCurrents.Min();
            double maximumCurrent = contextCurrents.Max();
            // The 0.001 floor avoids dividing by zero when all selected delays are equal or only
            // one context is selected.
            return (contextGroup.GroupGain.AcquisitionGain.Maximum - backupGain) / Math.Max(maximumCurrent - minimumCurrent, 0.001);
        }
    }
}
