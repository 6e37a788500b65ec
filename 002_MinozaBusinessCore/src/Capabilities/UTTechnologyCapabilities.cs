/*
 * Converts the gateway's conventional-ultrasound capability report into business-level limits, all
 * computed once in the constructor. The constructor works in a fixed order. It first builds the
 * unit converters that every later conversion needs. It then sets PulseWidth and PulserVoltages,
 * which feed the frequency capabilities and the per-connector capabilities. Some limits are read
 * from the device, while others, such as pulser frequency and rejection level, are fixed
 * constants. Both filter lists are filtered and de-duplicated by one shared routine, and the
 * time-corrected-gain curves are indexed by their position in the device's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Diagnostic;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Capabilities
{
    public class UTTechnologyCapabilities
    {
        public static readonly uint FirstConnectorId = 1;
        public static readonly uint SecondConnectorId = 2;

        /// <summary>
        /// Passed to FrequencyCapabilities both for converting pulse widths to frequencies and as
        /// its resolution.
        /// </summary>
        private const int FrequencyResolution = 1000;

        private IUnitConverter<double> _nsToSecConverter;
        private IUnitConverter<double> _nsToMicroSecondConverter;
        private IUnitConverter<double> _tenthOfDecibelToDecibelConverter;

        /// <summary>
        /// Always holds keys 0 and 1, built by CreateConventionalConnectorCapabilities.
        /// </summary>
        private readonly Dictionary<uint, ConventionalConnectorCapabilities> _conventionalConnectorCapabilities;
        private readonly FrequencyCapabilities _frequencyCapabilities;

        public IVoltageMap PulserVoltages { get; }

        internal LocalObservableList<FormationType> ConventionalUltrasoundBeamFormationTypes { get; }

        public IReadOnlyDictionary<uint, ConventionalConnectorCapabilities> ConventionalConnectorCapabilities =>
            _conventionalConnectorCapabilities;

        public IReadOnlyList<ITimeCorrectedGainCapabilities> TimeCorrectedGainCapabilities { get; }

        public SimpleInterval<double> Gain { get; }

        public double GainCountStepByDB { get; }

        public SimpleInterval<double> AScanStart { get; }

        public SimpleInterval<double> AScanRange { get; }

        public SimpleInterval<double> CScanStart { get; }

        public SimpleInterval<double> CScanRange { get; }

        public SimpleInterval<uint> AScanPointQuantity { get; }

        public uint AScanMaximalDecimationFactor { get; }

        public SimpleInterval<uint> AScanCompressionFactor { get; }

        public SimpleInterval<uint> AScanNoRectificationCompressionFactor { get; }

        public SimpleInterval<double> WedgeDelay { get; }

        public SimpleInterval<double> PulseWidth { get; }

        public SimpleInterval<double> PulserFrequency { get; }

        public SimpleInterval<double> RejectionLevel { get; }

        public SimpleInterval<uint> AveragingFactor { get; }

        public bool IsAScanVideoSupported { get; }

        public IReadOnlyList<FilterInfo> AnalogFilters { get; }

        public IReadOnlyList<FilterInfo> DigitalFilters { get; }

        public uint SamplesResolution { get; }

        public bool AdjustToDeviceCapabilities { get; }

        /// <summary>
        /// The capability argument is dereferenced immediately and has no null check.
        /// </summary>
        public UTTechnologyCapabilities(
            IUltrasoundCapability hsgUltrasoundCapability,
            bool adjustToDeviceCapabilities)
        {
            AdjustToDeviceCapabilities = adjustToDeviceCapabilities;
            // Must run first, because every conversion below reads the converter fields and would
            // dereference null without them.
            CreateUnitConverters();

            IRangeInfo aScanRangeCaps = hsgUltrasoundCapability.AScan().Range();
            IRangeInfo cScanRangeCaps = hsgUltrasoundCapability.CScan().Range();
            IPulsersInfo pulserInfo = hsgUltrasoundCapability.Pulsers();

            Gain = new SimpleInterval<double>(
                0,
                _tenthOfDecibelToDecibelConverter.Convert(hsgUltrasoundCapability.MaxGain()));
            // Stores the reciprocal of the device value. For example, a device value of 10 gives
            // 0.1, and 0 gives positive infinity under double division.
            GainCountStepByDB = 1.0d / hsgUltrasoundCapability.GainCountStepByDB();
            AScanStart = new SimpleInterval<double>(
                _nsToSecConverter.Convert(aScanRangeCaps.MinimumStart()),
                _nsToSecConverter.Convert(aScanRangeCaps.MaximumStart()));
            AScanRange = new SimpleInterval<double>(
                _nsToSecConverter.Convert(aScanRangeCaps.MinimumRange()),
                _nsToSecConverter.Convert(aScanRangeCaps.MaximumRange()));
            CScanStart = new SimpleInterval<double>(
                _nsToSecConverter.Convert(cScanRangeCaps.MinimumStart()),
                _nsToSecConverter.Convert(cScanRangeCaps.MaximumStart()));
            CScanRange = new SimpleInterval<double>(
                _nsToSecConverter.Convert(cScanRangeCaps.MinimumRange()),
                _nsToSecConverter.Convert(cScanRangeCaps.MaximumRange()));
            AScanPointQuantity = new SimpleInterval<uint>(1u, hsgUltrasoundCapability.AScan().MaxSamplesQty());
            AScanMaximalDecimationFactor = hsgUltrasoundCapability.AScan().MaxDecimationFactor();
            AScanCompressionFactor =
                new SimpleInterval<uint>(1, hsgUltrasoundCapability.AScan().MaxCompressionFactor());
            AScanNoRectificationCompressionFactor =
                new SimpleInterval<uint>(1, hsgUltrasoundCapability.AScan().MaxRFCompressionFactor());
            PulseWidth = new SimpleInterval<double>(
                _nsToSecConverter.Convert(pulserInfo.MinimumPulseWidthValue()),
                _nsToSecConverter.Convert(pulserInfo.MaximumPulseWidthValue()));
            // Passes the upper pulse-width boundary first and the lower boundary second, so the
            // frequency pair is in reverse order relative to PulseWidth. This call needs
            // PulseWidth to be assigned already.
            _frequencyCapabilities = new FrequencyCapabilities(
                FrequencyCapabilities.PulseWidthToFrequency(PulseWidth.UpperBoundary, FrequencyResolution),
                FrequencyCapabilities.PulseWidthToFrequency(PulseWidth.LowerBoundary, FrequencyResolution),
                FrequencyResolution,
                UnitType.Hertz);

            // Uses the same A-scan start limits as AScanStart, but converted to microseconds
            // instead of seconds.
            WedgeDelay = new SimpleInterval<double>(
                _nsToMicroSecondConverter.Convert(aScanRangeCaps.MinimumStart()),
                _nsToMicroSecondConverter.Convert(aScanRangeCaps.MaximumStart()));
            // The pulser frequency and rejection level limits are fixed constants and are not read
            // from the device.
            PulserFrequency = new SimpleInterval<double>(1.0, 16.666666666666668d);
            RejectionLevel = new SimpleInterval<double>(0, 100);
            // An unrecognized average factor makes ConvertHSGAverageFactor throw, and the
            // exception leaves the constructor.
            AveragingFactor = new SimpleInterval<uint>(1u,
                ConvertHSGAverageFactor(
                    hsgUltrasoundCapability.Average().MaxAverageFactor()));

            IsAScanVideoSupported = hsgUltrasoundCapability.AScan().IsAscanVideoSupported();
            SamplesResolution = hsgUltrasoundCapability.AScan().SamplesResolution();

            PulserVoltages = hsgUltrasoundCapability.Pulsers().Voltages();
            ConventionalUltrasoundBeamFormationTypes = new LocalObservableList<FormationType>(null)
            {
                FormationType.Conventional
            };
            // Must follow the PulserVoltages and _frequencyCapabilities assignments, because the
            // builder reads both of them.
            _conventionalConnectorCapabilities = CreateConventionalConnectorCapabilities();

            AnalogFilters = GetFilters(hsgUltrasoundCapability.Filters().AnalogBandPass());
            DigitalFilters = GetFilters(hsgUltrasoundCapability.Filters().DigitalBandPass());
            TimeCorrectedGainCapabilities = CreateTimeCorrectedGainCapabilities(hsgUltrasoundCapability);
        }

        private Dictionary<uint, ConventionalConnectorCapabilities> CreateConventionalConnectorCapabilities()
        {
            const int numberOfConnectors = 2;
            Dictionary<uint, ConventionalConnectorCapabilities> capabilities =
                new Dictionary<uint, ConventionalConnectorCapabilities>();

            // Keys are 0 and 1, while FirstConnectorId and SecondConnectorId are 1 and 2.
            for (uint connectorId = 0; connectorId < numberOfConnectors; connectorId++)
            {
                // Each connector gets its own voltage list from a separate ToList call, but all
                // connectors share the same FrequencyCapabilities instance.
                ConventionalConnectorCapabilities connectorCapabilities =
                    new ConventionalConnectorCapabilities(
                        PulserVoltages.GetVoltages().ToList(),
                        _frequencyCapabilities,
                        AdjustToDeviceCapabilities,
                        connectorId);

                capabilities[connectorId] = connectorCapabilities;
            }

            return capabilities;
        }

        /// <summary>
        /// Pairs each curve definition with its position, from 0 to Count - 1, by zipping with a
        /// range. Each curve also gets the hardware maximum gain converted the same way as Gain's
        /// upper bound.
        /// </summary>
        private IReadOnlyList<TimeCorrectedGainCapabilities> CreateTimeCorrectedGainCapabilities(
            IUltrasoundCapability hsgUltrasoundCapability)
        {
            var itcgCurves = hsgUltrasoundCapability.TCG().TCGDef();
            var hardwareMaxGain = _tenthOfDecibelToDecibelConverter.Convert(hsgUltrasoundCapability.MaxGain());

            return Enumerable.Range(0, itcgCurves.Count)
                .Zip(itcgCurves,
                    (index, tcgDef) => new TimeCorrectedGainCapabilities(index, tcgDef, hardwareMaxGain))
                .ToList();
        }

        /// <summary>
        /// Returns an empty list when the band-pass kind is unsupported. Otherwise it keeps, in
        /// order, every distinct filter not marked for engineering test. On the first duplicate it
        /// keeps only a copy of the first filter.
        /// </summary>
        private List<FilterInfo> GetFilters(IUTBandPassInfo hsgBandPassInfo)
        {
            List<FilterInfo> availableFilters = new List<FilterInfo>();

            if (!hsgBandPassInfo.IsSupported())
            {
                return availableFilters;
            }

            // Filters characterized as ForEngineeringTest are skipped before conversion, so they
            // never appear in either list.
            foreach (IFilterInfo filterInfo in hsgBandPassInfo.Filters().Where(IsNotForProduction))
            {
                FilterInfo currentBusinessFilterInfo =
                    HsgBridgeToBusinessFilterConversionUtils.CreateBusinessFilterInfosFromDataLayerInfos(filterInfo);

                if (ValidateFilterUnicity(currentBusinessFilterInfo, availableFilters))
                {
                    availableFilters.Add(currentBusinessFilterInfo);
                }
                else
                {
                    // A duplicate requires at least one earlier entry, so First cannot fail here.
                    // For example, the filters A, B, A become a list holding only a copy of A.
                    FilterInfo defaultFilter = new FilterInfo(availableFilters.First());
                    availableFilters.Clear();
                    availableFilters.Add(defaultFilter);
                    DiagnosticSingleton.Instance.Logger.LogError(
                        "Unable to understand filtering capability advertised by device. " +
                        $"Filter {currentBusinessFilterInfo} was already in available filter list when trying to add it. " +
                        "Additional differentiation parameters may be necessary.",
                        nameof(GetFilters));
                    break;
                }
            }

            return availableFilters;
        }

        private static bool IsNotForProduction(IFilterInfo filterInfo)
        {
            // Returns true when the filter lacks the ForEngineeringTest characterization, which
            // means the filter is kept.
            return !filterInfo.Characterization().Contains(FilterCharacterization.ForEngineeringTest);
        }

        private static bool ValidateFilterUnicity(FilterInfo filterInfo, ICollection<FilterInfo> filterList)
        {
            // Uniqueness depends on FilterInfo's equality as used by ICollection.Contains.
            return !filterList.Contains(filterInfo);
        }

        /// <summary>
        /// Maps each averaging enum value to its power of two from 1 to 64. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static uint ConvertHSGAverageFactor(Factor hsgFactor)
        {
            switch (hsgFactor)
            {
                case Factor.AVG_FACTOR_1:
                    return 1;
                case Factor.AVG_FACTOR_2:
                    return 2;
                case Factor.AVG_FACTOR_4:
                    return 4;
                case Factor.AVG_FACTOR_8:
                    return 8;
                case Factor.AVG_FACTOR_16:
                    return 16;
                case Factor.AVG_FACTOR_32:
                    return 32;
                case Factor.AVG_FACTOR_64:
                    return 64;
                default:
                    throw new ArgumentOutOfRangeException(nameof(hsgFactor), hsgFactor, null);
            }
        }

        private void CreateUnitConverters()
        {
            _nsToSecConverter = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);
            _nsToMicroSecondConverter = new UnitConverter<double>(UnitType.Microsecond, UnitType.Nanosecond);
            _tenthOfDecibelToDecibelConverter = new UnitConverter<double>(UnitType.Decibel, UnitType.TenthOfDecibel);
        }
    }
}
