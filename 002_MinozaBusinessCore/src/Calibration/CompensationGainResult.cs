/*
 * Stores the offsets computed by CompensationGain.Calibrate; it can write them to the group's
 * contexts, or put back the offsets captured when the result was created.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Calibration
{
    public class CompensationGainResult : ICompensationGainResult
    {
        private readonly IPhasedArrayConventionalContextGroup _targetContextGroup;
        private readonly IReadOnlyDictionary<uint, double> _oldGainOffsets;

        public CompensationGainResult(IPhasedArrayConventionalContextGroup targetContextGroup)
        {
            _targetContextGroup = targetContextGroup;
            GainOffsets = new Dictionary<uint, double>();

            // Snapshot of every context's offset at construction, so Cancel restores the values
            // from before any Apply, however many times Apply ran.
            var oldGainOffsets = new Dictionary<uint, double>();
            foreach (var context in _targetContextGroup.Contexts)
            {
                oldGainOffsets[context.ID] = context.GainOffset.Value;
            }

            _oldGainOffsets = oldGainOffsets;
        }

        public IPhasedArrayConventionalContextGroup TargetGroup => _targetContextGroup;
        public bool IsValid => true;

        /// <summary>
        /// Filled by CompensationGain.Calibrate after construction, and empty until then.
        /// </summary>
        internal Dictionary<uint, double> GainOffsets { get; }
        IReadOnlyDictionary<uint, double> ICompensationGainResult.GainOffsets => GainOffsets;

        public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false)
        {
            foreach (var kv in GainOffsets)
            {
                // Context IDs are used directly as positions in the Contexts list.
                _targetContextGroup.Contexts[(int)kv.Key].GainOffset.Value = kv.Value;
            }
        }

        public void Cancel()
        {
            foreach (var kv in _oldGainOffsets)
            {
                _targetContextGroup.Contexts[(int)kv.Key].GainOffset.Value = kv.Value;
            }
        }
    }
}
