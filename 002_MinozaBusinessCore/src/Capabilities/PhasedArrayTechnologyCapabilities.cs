using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using HALServiceGatewayBridge;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Represents phased array capabilities defined by the probe connectors and the PA module. Capabilities are grouped to simplify the capabilities data transmission among different participants and to eliminate inheritance.
    /// </summary>
    public class PhasedArrayTechnologyCapabilities
    {
        /// <summary>
        /// Contains the phased array connector capabilities.
        /// </summary>
        private readonly Dictionary<uint, PhasedArrayConnectorCapabilities> _phasedArrayConnectorCapabilities = new Dictionary<uint, PhasedArrayConnectorCapabilities>();

        /// <summary>
        /// Contains the conventional connector capabilities.
        /// </summary>
        private readonly Dictionary<uint, ConventionalConnectorCapabilities> _conventionalConnectorCapabilities = new Dictionary<uint, ConventionalConnectorCapabilities>();

        /// <summary>
        /// The frequency resolution.
        /// </summary>
        private const int FrequencyResolution = 1000;

        /// <summary>
        /// Gets the capabilities of all the available phased array connectors.
        /// </summary>
        public IReadOnlyDictionary<uint, PhasedArrayConnectorCapabilities> PhasedArrayConnectorCapabilities => _phasedArrayConnectorCapabilities;

        /// <summary>
        /// Gets the capabilities of all the available conventional connectors.
        /// </summary>
        public IReadOnlyDictionary<uint, ConventionalConnectorCapabilities> ConventionalConnectorCapabilities => _conventionalConnectorCapabilities;

        /// <summary>
        /// Gets the all the different available pulser polarities.
        /// </summary>
        public IReadOnlyList<PulserPolarityType> PulserPolarities { get; }

        /// <summary>
        /// List of TCG defs from the device capabilities.
        /// </summary>
        public IReadOnlyList<TimeCorrectedGainCapabilities> TimeCorrectedGainCapabilities { get; }

        /// <summary>
        /// Gets the beam formation types for the PA technology.
        /// </summary>
        internal LocalObservableList<FormationType> PhasedArrayBeamFormationTypes { get; }

        /// <summary>
        /// Get the PA chain gain limits.
        /// </summary>
        public SimpleInterval<double> PAChainGainLimits { get; }

        /// <summary>
        /// Get the UT chain gain limits.
        /// </summary>
        public SimpleInterval<double> UTChainGainLimits { get; }

        /// <summary>
        /// Gets the PA Transmission to Reception delay interval.
        /// </summary>
        public SimpleInterval<double> TransmissionToReceptionDelay { get; }

        /// <summary>
        /// Gets the pulse width interval.
        /// </summary>
        public SimpleInterval<double> PulseWidth { get; }

        /// <summary>
        /// Gets the technology capabilities for conventional capabilities.
        /// </summary>
        public UTTechnologyCapabilities UTTechnologyCapabilities { get; }

        /// <summary>
        /// Gets the number of universal adapter connectors.
        /// </summary>
        public int UniversalAdapterConnectorQuantity { get; }

        /// <summary>
        /// Gets the pulser voltages.
        /// </summary>
        public IVoltageMap PulserVoltages { get; }

        /// <summary>
        /// Gets a value indicating whether the setup should be automatically adjusted to the device capabilities.
        /// </summary>
        public bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// Gets the maximum allowed quantity of points.
        /// </summary>
        public uint PointQuantityMaximum { get; }

        /// <summary>
        /// Gets the minimum allowed quantity of points.
        /// </summary>
        public uint PointQuantityMinimum { get; }

        /// <summary>
        /// Gets the resolution of point quantity.
        /// </summary>
        public uint PointQuantityResolution { get; }

        /// <summary>
        /// Initializes an instance of <see cref="PhasedArrayTechnologyCapabilities"/> class.
        /// </summary>
        /// <param name="hsgPhasedArrayCapability">Phased array capability of the technology that needs to be wrapped.</param>
        /// <param name="supportedPulserPolarities">The supported pulser polarity.</param>
        /// <param name="supportedProbeConfigurationTypes">The supported probe configuration types.</param>
        /// <param name="adjustToDeviceCapabilities">If set to <c>true</c> [adjust to device capabilities].</param>
        public PhasedArrayTechnologyCapabilities(IPhasedArrayCapability hsgPhasedArrayCapability, IReadOnlyList<PulserPolarityType> supportedPulserPolarities, IEnumerable<ProbeConfigurationType> supportedProbeConfigurationTypes, bool adjustToDeviceCapabilities)
        {
            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;
            var pulserWidthHardwareToModelConverter = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);
            // Pulse width and this delay both go from the hardware's nanoseconds to seconds.
            var txToRxDelayHardwareToModelConverter = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);
            // Hardware gains are in dB; the model unit is dB10, so TCG maximum gain below goes
            // through this converter.
            var gainHardwareToModelConverter = new UnitConverter<double>(UnitType.Decibel, UnitType.TenthOfDecibel);

            PulserVoltages = hsgPhasedArrayCapability.UTCapabilities().Pulsers().Voltages();
            PulserPolarities = supportedPulserPolarities;

            PhasedArrayBeamFormationTypes = new LocalObservableList<FormationType>
            {
                FormationType.Linear,
                FormationType.LinearAtZero,
                FormationType.LateralSectorial,
                FormationType.Sectorial,
                FormationType.Compound,
                FormationType.Custom,
                FormationType.CouplingCheck
            };

            // The delay range always starts at zero; only the maximum comes from the hardware.
            TransmissionToReceptionDelay = new SimpleInterval<double>(0, txToRxDelayHardwareToModelConverter.Convert(hsgPhasedArrayCapability.TxRxMaxDelay()));
            PulseWidth = new SimpleInterval<double>(
                pulserWidthHardwareToModelConverter.Convert(hsgPhasedArrayCapability.UTCapabilities().Pulsers().MinimumPulseWidthValue()),
                pulserWidthHardwareToModelConverter.Convert(hsgPhasedArrayCapability.UTCapabilities().Pulsers().MaximumPulseWidthValue()));

            // Frequency is the inverse of pulse width, so the upper width bound yields the minimum
            // frequency and the lower bound yields the maximum.
            var frequencyCapabilities = new FrequencyCapabilities(
                FrequencyCapabilities.PulseWidthToFrequency(PulseWidth.UpperBoundary, FrequencyResolution),
                FrequencyCapabilities.PulseWidthToFrequency(PulseWidth.LowerBoundary, FrequencyResolution),
                FrequencyResolution,
                UnitType.Hertz);

            // Hardware gains are divided by 10 directly rather than through the converter; both PA
            // and UT limits use the same minimum PA gain and maximum UT gain.
            PAChainGainLimits = new SimpleInterval<double>(
                hsgPhasedArrayCapability.PAGainLimits().MinPAGain() / 10.0,
                hsgPhasedArrayCapability.UTCapabilities().MaxGain() / 10.0);

            UTChainGainLimits = new SimpleInterval<double>(
                hsgPhasedArrayCapability.PAGainLimits().MinPAGain() / 10.0,
                hsgPhasedArrayCapability.UTCapabilities().MaxGain() / 10.0);

            UTTechnologyCapabilities = new UTTechnologyCapabilities(
                hsgPhasedArrayCapability.UTCapabilities(),
                adjustToDeviceCapabilities);

            // Connectors are keyed by their enumeration order starting at 0, not by any hardware
            // identifier.
            uint connectorQuantity = 0;
            
            foreach (var phasedArrayConnector in hsgPhasedArrayCapability.PhasedArrayConnectorsCapabilities())
            {
                // Each connector gets its own copy of the voltage list, and all connectors share
                // one frequency capabilities instance.
                _phasedArrayConnectorCapabilities[connectorQuantity] = new PhasedArrayConnectorCapabilities(
                    phasedArrayConnector,
                    PulserVoltages.GetVoltages().ToList(),
                    supportedPulserPolarities,
                    supportedProbeConfigurationTypes,
                    frequencyCapabilities,
                    adjustToDeviceCapabilities);

                // The same hardware connector is also exposed as a conventional connector under
                // the same key, so both dictionaries always have identical keys.
                _conventionalConnectorCapabilities[connectorQuantity] = new ConventionalConnectorCapabilities(
                    phasedArrayConnector,
                    PulserVoltages.GetVoltages().ToList(),
                    frequencyCapabilities,
                    adjustToDeviceCapabilities);

                ++connectorQuantity;
            }
            // Fixed at 8 regardless of how many connectors the hardware reports.
            UniversalAdapterConnectorQuantity = 8;

            var tcgDefs = hsgPhasedArrayCapability.UTCapabilities().TCG().TCGDef();
            var hardwareMaxGain = gainHardwareToModelConverter.Convert(hsgPhasedArrayCapability.UTCapabilities().MaxGain());

            // Each TCG definition is paired with its position, so index 0 is the first definition;
            // an empty definition list gives an empty result.
            TimeCorrectedGainCapabilities = Enumerable.Zip(
                    Enumerable.Range(0, tcgDefs.Count),
                    tcgDefs,
                    (index, tcgDef) =>
                    {
                        return new TimeCorrectedGainCapabilities(index, tcgDef, hardwareMaxGain);
                    }).ToList();

            // Point quantity limits come from the UT A-scan sample limits of the phased array
            // module.
            PointQuantityResolution = hsgPhasedArrayCapability.UTCapabilities().AScan().SamplesResolution();
            PointQuantityMinimum = hsgPhasedArrayCapability.UTCapabilities().AScan().MinSamplesQty();
            PointQuantityMaximum = hsgPhasedArrayCapability.UTCapabilities().AScan().MaxSamplesQty();
        }
    }
}
