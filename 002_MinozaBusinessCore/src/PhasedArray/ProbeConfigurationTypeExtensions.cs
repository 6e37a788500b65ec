/*
 * Groups probe configuration types into dual kinds: the three dual array types count as dual
 * phased array, and those plus DualElement count as dual.
 */
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public static class ProbeConfigurationTypeExtensions
    {
        /// <summary>
        /// A dual configuration has a separate pulser and receiver.
        /// </summary>
        public static bool IsDual(this ProbeConfigurationType probeConfigurationType)
        {
            // DualElement is dual but not a dual phased array.
            return probeConfigurationType.IsDualPhasedArray() || probeConfigurationType == ProbeConfigurationType.DualElement;
        }

        /// <summary>
        /// True only for DualLinearArray, DualLinearCorrosion and DualMatrixArray; every other type
        /// gives false.
        /// </summary>
        public static bool IsDualPhasedArray(this ProbeConfigurationType probeConfigurationType)
        {
            return probeConfigurationType == ProbeConfigurationType.DualLinearArray
                || probeConfigurationType == ProbeConfigurationType.DualLinearCorrosion
                || probeConfigurationType == ProbeConfigurationType.DualMatrixArray;
        }
    }
}
