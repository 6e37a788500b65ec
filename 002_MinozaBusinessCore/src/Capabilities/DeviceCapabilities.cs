using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.Model.UltrasoundTechnology;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Represents all the modifiable capabilities of the device.
    /// </summary>
    /// <remarks>Those capabilities transcript the hardware capabilities</remarks>
    public class DeviceCapabilities
    {
        /// <summary>
        /// Contains the capabilities that are linked to the hardware.
        /// </summary>
        private readonly ModuleCapabilities _moduleCapabilities;

        /// <summary>
        /// Contains the conversion factor from millihertz to hertz
        /// </summary>
        private readonly UnitConverter<double> _converterMillihertzToHertz = new UnitConverter<double>(UnitType.Hertz, UnitType.Millihertz);

        /// <summary>
        /// Contains the conversion factor from nanosecond to second
        /// </summary>
        private readonly UnitConverter<double> _converterNanoSecondsToSeconds = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);

        /// <summary>
        /// Supported technologies
        /// </summary>
        private readonly List<Technology> _supportedTechnologies;

        #region Shall be shared by at least 2 technologies or 2 groups or 2 programs (business or drawing)

        /// <summary>
        /// Gets the supported technologies.
        /// </summary>
        internal IReadOnlyList<Technology> SupportedTechnologies => _supportedTechnologies;

        /// <summary>
        /// Gets the minimum number of group.
        /// </summary>
        /// <value>The minimum number of groups.</value>
        internal int MinimumGroupQuantity { get; }

        /// <summary>
        /// Gets the limit quantity of group for all Ultrasound technology, including PA, UT, TFM.
        /// </summary>
        internal int MaximumGroupQuantity => _moduleCapabilities.MaximumGroupQuantity;

        /// <summary>
        /// Gets the limit quantity of phased array group.
        /// </summary>
        internal int MaximumPaGroupQuantity => _moduleCapabilities.MaximumPaGroupQuantity;

        /// <summary>
        /// Gets the limit quantity of conventional group.
        /// </summary>
        internal int MaximumUtGroupQuantity => _moduleCapabilities.MaximumUtGroupQuantity;

        /// <summary>
        /// Gets the limit quantity of TFM group.
        /// </summary>
        internal int MaximumTfmGroupQuantity => _moduleCapabilities.MaximumTfmGroupQuantity;

        /// <summary>
        /// Gets the limit quantity of Coupling Check group.
        /// </summary>
        internal int MaximumCouplingCheckGroupQuantity => _moduleCapabilities.MaximumCouplingCheckGroupQuantity;

        /// <summary>
        /// Gets the Minimum Context quantity.
        /// </summary>
        internal int MinimumContextQuantity { get; }

        /// <summary>
        /// Gets the Maximum Context quantity for all phased array (not for each group individually).
        /// </summary>
        internal int PhasedArrayMaximumContextQuantity { get; }

        /// <summary>
        /// Gets the Maximum Context quantity for each single group (not for all groups).
        /// </summary>
        internal int MaximumContextQuantityPerGroup { get; }

        /// <summary>
        /// Gets the ascan resolution.
        /// </summary>
        /// <value>
        /// The ascan resolution in second.
        /// </value>
        public double AscanTimeResolution { get; }

        /// <summary>
        /// Gets the ascan resolution in tenth of nanosecond.
        /// </summary>
        /// <value>
        /// The ascan time resolutionin tenth of nanosecond.
        /// </value>
        public double AscanTimeResolutionInTenthOfNanosecond { get; }

        /// <summary>
        /// Gets the preferred debounce filter frequency in hertz.
        /// </summary>
        /// <value>
        /// The preferred debounce filter frequency in hertz.
        /// </value>
        public double PreferredDebounceFilterFrequencyInHertz { get; }

        /// <summary>
        /// Gets the value corresponding to the Manual Mode for Prf.
        /// </summary>
        internal double AcquisitionRateMinimum { get; }

        /// <summary>
        /// Gets the value corresponding to the High Speed Mode for Prf.
        /// </summary>
        internal double AcquisitionRateMaximum { get; }

        /// <summary>
        /// Gets the value corresponding to the High Speed Mode for Prf for Conventional only.
        /// </summary>
        internal double AcquisitionRateMaximumConventionalOnly { get; }

        /// <summary>
        /// Gets the acquisition rate resolution.
        /// </summary>
        internal double AcquisitionRateResolution { get; }

        /// <summary>
        /// Gets the pulse repetition frequency minimum.
        /// </summary>
        internal double PulseRepetitionFrequencyMinimum { get; }

        /// <summary>
        /// Gets the pulse repetition frequency maximum.
        /// </summary>
        internal double PulseRepetitionFrequencyMaximum { get; }

        /// <summary>
        /// Gets the pulse repetition frequency resolution.
        /// </summary>
        internal double PulseRepetitionFrequencyResolution { get; }

        /// <summary>
        /// Gets the refracted angle step minimum.
        /// </summary>
        internal double RefractedAngleStepMinimum { get; }

        /// <summary>
        /// Gets the refracted angle step maximum.
        /// </summary>
        internal double RefractedAngleStepMaximum { get; }

        /// <summary>
        /// Gets the refracted angle step resolution.
        /// </summary>
        internal double RefractedAngleStepResolution { get; }

        /// <summary>
        /// Gets the refracted angle maximum
        /// </summary>
        internal double RefractedAngleMaximum { get; }

        /// <summary>
        /// Gets the refracted angle minimum.
        /// </summary>
        internal double RefractedAngleMinimum { get; }

        /// <summary>
        /// Gets the refracted angle resolution.
        /// </summary>
        internal double RefractedAngleResolution { get; }

        /// <summary>
        /// Gets the skew angle step resolution.
        /// </summary>
        internal double SkewAngleResolution { get; }

        /// <summary>
        /// Gets the Phased Array pulser delay maximum
        /// </summary>
        internal double PhasedArrayPulserDelayMaximum { get; }

        /// <summary>
        /// Gets the Phased Array receiver delay maximum
        /// </summary>
        internal double PhasedArrayReceiverDelayMaximum { get; }

        /// <summary>
        /// Gets the minimum software gain.
        /// </summary>
        /// <value>The minimum software gain.</value>
        internal double MinimumSoftwareGainInDecibels { get; }

        /// <summary>
        /// Gets the band width maximum in SI unit (Hertz)
        /// </summary>
        internal double MaximumBandWidth { get; }

        /// <summary>
        /// Gets the maximum points.
        /// </summary>
        internal uint MaximumPoints { get; }

        /// <summary>
        /// Gets the encoder identifier maximum.
        /// </summary>
        internal uint MaximumEncoderIdentifier { get; }

        /// <summary>
        /// Gets the wedge delay maximum.
        /// </summary>
        internal double WedgeDelayMaximum { get; }

        /// <summary>
        /// Gets the beam delay maximum.
        /// </summary>
        internal double BeamDelayMaximum { get; }

        /// <summary>
        /// Gets the encoder step count maximum.
        /// </summary>
        internal uint MaximumEncoderStepCount { get; }

        /// <summary>
        /// Gets the debounce filters.
        /// </summary>
        internal IReadOnlyList<double> DebounceFilters { get; }

        #endregion

        /// <summary>
        /// Gets the phased array technology capabilities.
        /// </summary>
        public PhasedArrayTechnologyCapabilities PhasedArrayCapabilities { get; }

        /// <summary>
        /// Gets the conventional technology capabilities.
        /// </summary>
        public UTTechnologyCapabilities ConventionalCapabilities { get; }

        /// <summary>
        /// Gets the full matrix capture technology capabilities.
        /// </summary>
        public FullMatrixCaptureTechnologyCapabilities FullMatrixCaptureCapabilities { get; }

        /// <summary>
        /// Gets a value indicating whether the setup should be automatically adjusted to the device capabilities.
        /// </summary>
        public bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// Initializes an instance of <see cref="DeviceCapabilities"/> class.
        /// </summary>
        /// <param name="moduleCapabilities">Module capabilities to wrap.</param>
        /// <param name="hsgPhasedArrayCapability">Phased array capability to wrap.</param>
        /// <param name="hsgConventionalCapability">Conventional capability to wrap.</param>
        /// <param name="hsgFullMatrixCaptureCapabilities">FullMatrixCaptureCapabilities details</param>
        /// <param name="hsgTotalFocusingMethodCapabilities">TotalFocusingMethodCapabilities details</param>
        /// <param name="hsgFullMatrixCaptureFilterCapabilities">FullMatrixCaptureFilterCapabilities details</param>
        /// <param name="hsgFullMatrixCaptureVsaCapabilities">FullMatrixCaptureVsaCapabilities details</param>
        /// <param name="adjustToDeviceCapabilities">if set to <c>true</c> [adjust to device capabilities].</param>
        public DeviceCapabilities(ModuleCapabilities moduleCapabilities,
            IPhasedArrayCapability hsgPhasedArrayCapability,
            IUltrasoundCapability hsgConventionalCapability,
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            ITotalFocusingMethodCapabilities hsgTotalFocusingMethodCapabilities,
            IFullMatrixCaptureFilterCapabilities hsgFullMatrixCaptureFilterCapabilities,
            IFullMatrixCaptureVsaCapabilities hsgFullMatrixCaptureVsaCapabilities,
            bool adjustToDeviceCapabilities = true)
        {
            // Validation runs first, so a mismatched encoder count throws before any state is
            // assigned.
            Validate(hsgPhasedArrayCapability, hsgConventionalCapability, hsgFullMatrixCaptureCapabilities);

            _moduleCapabilities = moduleCapabilities;

            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;

            PreferredDebounceFilterFrequencyInHertz = 156250;
            MinimumGroupQuantity = 1;
            MinimumContextQuantity = 1;
            // This limit applies to all phased array groups together, unlike the fixed per-group
            // maximum of 512.
            PhasedArrayMaximumContextQuantity = hsgPhasedArrayCapability.PaContextQty();
            MaximumContextQuantityPerGroup = 512;
            // 1e-8 s is 10 ns, which is the same step as 100 tenths of a nanosecond set next; keep
            // the two in sync.
            AscanTimeResolution = 1e-8;
            AscanTimeResolutionInTenthOfNanosecond = 100;

            // Hardware reports PRF limits in millihertz; for example 2,000,000 mHz becomes 2000
            // Hz.
            AcquisitionRateMinimum = _converterMillihertzToHertz.Convert(hsgConventionalCapability.PrfLimits().MilliHertzAbsoluteMinPrf());
            AcquisitionRateMaximum = _converterMillihertzToHertz.Convert(hsgConventionalCapability.PrfLimits().MilliHertzAbsoluteMaxPrf());
            AcquisitionRateMaximumConventionalOnly = 2000;
            AcquisitionRateResolution = 0.001;
            // PRF minimum is zero while the acquisition rate minimum comes from the hardware; the
            // maxima share the same hardware value.
            PulseRepetitionFrequencyMinimum = 0;
            PulseRepetitionFrequencyMaximum = _converterMillihertzToHertz.Convert(hsgConventionalCapability.PrfLimits().MilliHertzAbsoluteMaxPrf());
            PulseRepetitionFrequencyResolution = 0.001;

            // Refracted angles span -89 to 89 degrees, so the widest step equals the full 178
            // degree span.
            RefractedAngleMinimum = -89;
            RefractedAngleMaximum = 89;
            RefractedAngleStepMinimum = 0.1;
            RefractedAngleStepMaximum = 178;
            RefractedAngleStepResolution = 0.1;
            RefractedAngleResolution = 0.05;

            SkewAngleResolution = 0.01;

            MaximumBandWidth = 22463643.648;

            MaximumPoints = 31457280;

            WedgeDelayMaximum = 400;

            BeamDelayMaximum = 400;

            // Hardware delays are in nanoseconds; for example 20,000 ns becomes 2e-5 s.
            PhasedArrayPulserDelayMaximum = _converterNanoSecondsToSeconds.Convert(hsgPhasedArrayCapability.UTCapabilities().Pulsers().MaximumPulserDelay());
            PhasedArrayReceiverDelayMaximum = _converterNanoSecondsToSeconds.Convert(hsgPhasedArrayCapability.Receivers().MaximumReceiverDelay());

            // The encoder count is taken from the conventional capability; Validate guarantees the
            // phased array one matches.
            MaximumEncoderIdentifier = hsgConventionalCapability.Encoders().EncoderQty();

            MaximumEncoderStepCount = hsgConventionalCapability.Encoders().MaxEncoderDivider();

            // The debounce values are copied into a list so later enumeration does not go back to
            // the hardware source.
            DebounceFilters = hsgConventionalCapability.Encoders().DebounceFilterValue().ToList();

            // Composite and segmented configurations are removed before the list is handed to
            // phased array connectors.
            var phasedArrayProbeConfigurationTypes = GetSupportedPhasedArrayProbeConfigurationTypes(moduleCapabilities);
            PhasedArrayCapabilities = new PhasedArrayTechnologyCapabilities(
                hsgPhasedArrayCapability,
                moduleCapabilities.SupportedPulserPolaritiesTypes,
                phasedArrayProbeConfigurationTypes,
                adjustToDeviceCapabilities);
            ConventionalCapabilities = new UTTechnologyCapabilities(
                hsgConventionalCapability,
                adjustToDeviceCapabilities);

            FullMatrixCaptureCapabilities = new FullMatrixCaptureTechnologyCapabilities(
                hsgFullMatrixCaptureCapabilities,
                hsgTotalFocusingMethodCapabilities,
                hsgFullMatrixCaptureFilterCapabilities,
                hsgFullMatrixCaptureVsaCapabilities,
                (uint)hsgPhasedArrayCapability.PhasedArrayConnectorsCapabilities().First().GetElementQuantity());

            // The list must exist before SetAvailableTechnologies adds to it.
            _supportedTechnologies = new List<Technology>();

            MinimumSoftwareGainInDecibels = -20;
            SetAvailableTechnologies();
        }

        /// <summary>
        /// Gets the supported phased array probe configuration types from the geometry of the probe.
        /// </summary>
        /// <param name="moduleCapabilities">module capabilities to take supported Probe Configuration Types restrictions into account.</param>
        /// <returns>A list of probe configuration type.</returns>
        private static IEnumerable<Minoza.Model.Probe.ProbeConfigurationType> GetSupportedPhasedArrayProbeConfigurationTypes(ModuleCapabilities moduleCapabilities)
        {
            // Works on a copy so the module's own list is not changed; Remove does nothing when a
            // type is absent.
            var probeConfigurationTypes = new List<Model.Probe.ProbeConfigurationType>(moduleCapabilities.SupportedProbeConfigurationTypes);
            probeConfigurationTypes.Remove(Model.Probe.ProbeConfigurationType.SingleElement);
            probeConfigurationTypes.Remove(Model.Probe.ProbeConfigurationType.DualElement);
            return probeConfigurationTypes;
        }

        /// <summary>
        /// Validates the specified hsg phased array capability.
        /// </summary>
        /// <param name="hsgPhasedArrayCapability">The hsg phased array capability.</param>
        /// <param name="hsgConventionalCapability">The hsg conventional capability.</param>
        /// <param name="hsgFullMatrixCaptureCapabilities">The hsg FMC capabilities.</param>
        /// <exception cref="ArgumentException">Conventional and PhasedArray Capabilities do not have the same EncoderQty</exception>
        private static void Validate(IPhasedArrayCapability hsgPhasedArrayCapability, IUltrasoundCapability hsgConventionalCapability, IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities)
        {
            // Both sources must report the same encoder count because encoder limits are read from
            // the conventional one only.
            if (hsgPhasedArrayCapability.UTCapabilities().Encoders().EncoderQty() !=
                hsgConventionalCapability.Encoders().EncoderQty())
            {
                throw new ArgumentException("Conventional and PhasedArray Capabilities do not have the same EncoderQty");
            }
        }

        /// <summary>
        /// Can we operate all these technologies at the same time ?
        /// </summary>
        /// <param name="technologies">All asked technologies.</param>
        /// <returns>True if these technologies can all be run together.</returns>
        internal static bool CanCoexist(IEnumerable<Technology> technologies)
        {
            // Duplicates in the input are ignored; an empty input can always coexist.
            var technologiesset = new HashSet<Technology>(technologies);
            if (!technologiesset.Contains(Technology.FullMatrixCaptureUltrasound))
            {
                return true;
            }

            // Full matrix capture can only run alone; it cannot be combined with phased array or
            // conventional ultrasound.
            return !(technologiesset.Contains(Technology.PhasedArrayUltrasound) ||
                     technologiesset.Contains(Technology.ConventionalUltrasound));
        }

        private void SetAvailableTechnologies()
        {
            // All three technologies are always added regardless of hardware.
            _supportedTechnologies.Add(Technology.PhasedArrayUltrasound);
            _supportedTechnologies.Add(Technology.ConventionalUltrasound);
            _supportedTechnologies.Add(Technology.FullMatrixCaptureUltrasound);
        }
    }
}
