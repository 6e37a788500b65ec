/*
 * The two group checks compare against fixed sets of probe types. The compatibility check looks
 * the probe type up in the list that the wedge type maps to, and a new array is built on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Groups the probe configuration types by technology and matches them with the wedge
    /// configuration types: a conventional wedge fits the single and dual element probes, each
    /// array wedge fits the probe of the same layout.
    /// </summary>
    internal static class ConfigurationTypeExtensions
    {
        public static bool IsConventional(this ProbeConfigurationType probeConfigurationType)
        {
            // The conventional and phased-array groups share no type; a type listed in neither
            // returns false from both checks.
            return probeConfigurationType == ProbeConfigurationType.SingleElement
                || probeConfigurationType == ProbeConfigurationType.DualElement;
        }

        public static bool IsPhasedArray(this ProbeConfigurationType probeConfigurationType)
        {
            return probeConfigurationType == ProbeConfigurationType.SingleLinearArray
                || probeConfigurationType == ProbeConfigurationType.DualLinearArray
                || probeConfigurationType == ProbeConfigurationType.DualLinearCorrosion
                || probeConfigurationType == ProbeConfigurationType.DualMatrixArray
                || probeConfigurationType == ProbeConfigurationType.SingleMatrixArray;
        }

        public static bool IsCompatibleWith(this ProbeConfigurationType probeConfigurationType, WedgeConfigurationType wedgeConfigurationType)
        {
            // A linear search over a small array; a wedge type without a case gives an empty list,
            // so the answer is false.
            return wedgeConfigurationType.GetCompatibleProbeConfigurationTypes().Contains(probeConfigurationType);
        }

        public static IReadOnlyList<ProbeConfigurationType> GetCompatibleProbeConfigurationTypes(this WedgeConfigurationType wedgeConfigurationType)
        {
            switch (wedgeConfigurationType)
            {
                case WedgeConfigurationType.SingleLinearArray:
                    return new[] { ProbeConfigurationType.SingleLinearArray };
                case WedgeConfigurationType.DualLinearArray:
                    return new[] { ProbeConfigurationType.DualLinearArray };
                case WedgeConfigurationType.DualLinearCorrosion:
                    return new[] { ProbeConfigurationType.DualLinearCorrosion };
                case WedgeConfigurationType.DualMatrixArray:
                    return new[] { ProbeConfigurationType.DualMatrixArray };
                case WedgeConfigurationType.Conventional:
                    // Conventional is the only wedge type that fits two probe types.
                    return new[] { ProbeConfigurationType.SingleElement, ProbeConfigurationType.DualElement };
                default:
                    // Any other wedge type fits no probe type, so IsCompatibleWith returns false
                    // for every probe.
                    return new ProbeConfigurationType[0];
            }
        }
    }
}
