/*
 * Records per-module limits: how many groups of each kind a module accepts, which probe
 * configurations it supports and which pulser polarities it can drive. ModuleCapabilitiesFactory
 * picks a fixed set of limits from a module type code, sharing static arrays between modules. For
 * any code it does not list, it falls back to a minimal profile with one group of each kind, one
 * configuration and unipolar-negative pulsing. The coupling-check limit may hold
 * DoNotCountCouplingChecksFlag instead of a count, so that value can appear where a number of
 * groups is expected.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Capabilities
{
    public class ModuleCapabilities
    {
        internal int MaximumGroupQuantity
        {
            get;
        }

        internal int MaximumPaGroupQuantity
        {
            get;
        }

        internal int MaximumUtGroupQuantity
        {
            get;
        }

        internal int MaximumTfmGroupQuantity
        {
            get;
        }

        internal int MaximumCouplingCheckGroupQuantity
        {
            get;
        }

        internal IEnumerable<ProbeConfigurationType> SupportedProbeConfigurationTypes
        {
            get;
        }

        internal IReadOnlyList<PulserPolarityType> SupportedPulserPolaritiesTypes
        {
            get;
        }

        /// <summary>
        /// Only the probe configuration list is null-checked. The polarity list and all counts are
        /// stored as given with no range check, and zero is accepted, as the DuetM1 case passes
        /// zeros.
        /// </summary>
        internal ModuleCapabilities(
            int maximumGroupQuantity,
            int maximumPaGroupQuantity,
            int maximumUtGroupQuantity,
            int maximumTfmGroupQuantity,
            int maximumCouplingCheckGroupQuantity,
            IEnumerable<ProbeConfigurationType> supportedProbeConfigurationTypes,
            IReadOnlyList<PulserPolarityType> supportedPulserPolarities)
        {
            if (supportedProbeConfigurationTypes == null)
            {
                throw new ArgumentNullException("supportedProbeConfigurationTypes");
            }

            MaximumGroupQuantity = maximumGroupQuantity;
            MaximumPaGroupQuantity = maximumPaGroupQuantity;
            MaximumUtGroupQuantity = maximumUtGroupQuantity;
            MaximumTfmGroupQuantity = maximumTfmGroupQuantity;
            MaximumCouplingCheckGroupQuantity = maximumCouplingCheckGroupQuantity;
            SupportedProbeConfigurationTypes = supportedProbeConfigurationTypes;
            SupportedPulserPolaritiesTypes = supportedPulserPolarities;
        }
    }

    public static class ModuleCapabilitiesFactory
    {
        /// <summary>
        /// Placed in the coupling-check slot in place of a count by several profiles below,
        /// including the fallback.
        /// </summary>
        public const int DoNotCountCouplingChecksFlag = 255;

        /// <summary>
        /// Both lists hold only SingleLinearArray; the listed modules use the first, and the
        /// fallback uses the second.
        /// </summary>
        private static readonly IEnumerable<ProbeConfigurationType> AllConfigurationTypes = new[] { ProbeConfigurationType.SingleLinearArray };
        private static readonly IEnumerable<ProbeConfigurationType> MinimumConfigurationTypes = new[] { ProbeConfigurationType.SingleLinearArray };

        /// <summary>
        /// These arrays are shared by every instance the factory returns, so casting one back to an
        /// array and changing it would alter all modules using it.
        /// </summary>
        private static readonly IReadOnlyList<PulserPolarityType> UnipolarNegativeOnly = new[] { PulserPolarityType.UnipolarNegative};
        private static readonly IReadOnlyList<PulserPolarityType> BipolarOnly = new[] { PulserPolarityType.Bipolar };
        private static readonly IReadOnlyList<PulserPolarityType> AllPolarities = new[] { PulserPolarityType.UnipolarNegative, PulserPolarityType.Bipolar };

        /// <summary>
        /// moduleType is compared with ModuleType values cast to ulong. The arguments are total,
        /// PA, UT, TFM and coupling-check group counts, then configurations and polarities. Modules
        /// with equal counts can still differ in polarity: Freedom_32x128 gets both polarities,
        /// while Freedom_64x128 gets UnipolarNegative only.
        /// </summary>
        public static ModuleCapabilities Create(ulong moduleType)
        {
            switch (moduleType)
            {
                case (ulong)Model.Version.ModuleType.Freedom_32x128:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, AllPolarities);
                case (ulong)Model.Version.ModuleType.Freedom_64x128:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, UnipolarNegativeOnly);
                case (ulong)Model.Version.ModuleType.Freedom_16x64:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.Freedom_UT:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, UnipolarNegativeOnly);
                case (ulong)Model.Version.ModuleType.Orion_16x64:
                    return new ModuleCapabilities(3, 2, 2, 2, DoNotCountCouplingChecksFlag, AllConfigurationTypes, UnipolarNegativeOnly);
                case (ulong)Model.Version.ModuleType.Orion_16x128:
                    return new ModuleCapabilities(3, 2, 2, 2, DoNotCountCouplingChecksFlag, AllConfigurationTypes, UnipolarNegativeOnly);
                case (ulong)Model.Version.ModuleType.Orion_32x64:
                    return new ModuleCapabilities(3, 2, 2, 2, DoNotCountCouplingChecksFlag, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.Freedom_16x128:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.Orion_32x128:
                    return new ModuleCapabilities(3, 2, 2, 2, DoNotCountCouplingChecksFlag, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.Freedom_32x64:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.Orion_64x128:
                    return new ModuleCapabilities(8, 8, 8, 4, 4, AllConfigurationTypes, BipolarOnly);
                case (ulong)Model.Version.ModuleType.DuetM1_64x256:
                    // A new one-element array holding the enum's default value, not one of the
                    // shared lists.
                    return new ModuleCapabilities(8, 8, 0, 0, 0, new ProbeConfigurationType[1], AllPolarities);
                // Any unlisted code gets the minimal profile rather than an exception.
                default:
                    return new ModuleCapabilities(1, 1, 1, 1, DoNotCountCouplingChecksFlag, MinimumConfigurationTypes, UnipolarNegativeOnly);
            }
        }
    }
}
