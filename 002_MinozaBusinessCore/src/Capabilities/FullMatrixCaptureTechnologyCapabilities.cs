/*
 * Converts the hardware gateway's full-matrix-capture, total-focusing-method, filter and optional
 * VSA capability reports into immutable business-level limits, all of which are computed once in
 * the constructor. Time values go through a nanosecond-to-second converter and gain values through
 * a tenth-of-decibel-to-decibel converter, so each interval and its resolution share one unit.
 * Count intervals start at 1. The VSA report may be null, and each VSA-derived property then falls
 * back to a non-VSA value or a default. The private static helpers are pure; each reads the raw
 * report and returns one interval, list or dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Diagnostic;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.Capabilities
{
    public class FullMatrixCaptureTechnologyCapabilities
    {
        /// <summary>
        /// Used as the firing-law limit only when no VSA capability object is supplied at all.
        /// </summary>
        private const ushort DefaultMaximumFiringLawQuantity = 1024;

        /// <summary>
        /// The element limit for non-VSA capture, and also the fallback for the VSA limit.
        /// </summary>
        internal ushort MaximumElementQuantity { get; }

        internal ushort MaximumElementQuantityVsa { get; }

        public SimpleInterval<uint> PulserQuantityInterval { get; }

        public SimpleInterval<uint> PulserQuantityIntervalVsa { get; }

        public SimpleInterval<uint> ReceiverQuantityInterval { get; }

        public SimpleInterval<uint> ReceiverQuantityIntervalVsa { get; }

        public IReadOnlyList<double> PulserVoltages { get; }

        public SimpleInterval<double> PulseWidthInterval { get; }

        public double PulseWidthResolution { get; }

        public SimpleInterval<double> AnalogGainInterval { get; }

        public double AnalogGainResolution { get; }

        public SimpleInterval<uint> TotalFocusingMethodContextQuantityInterval { get; }

        public SimpleInterval<uint> FullMatrixCaptureSettingsQuantityInterval { get; }

        public SimpleInterval<double> ElementaryAScanLengthInterval { get; }

        public double ElementaryAScanLengthResolution { get; }

        public SimpleInterval<double> ElementaryAScanStartInterval { get; }

        public double ElementaryAScanStartResolution { get; }

        public SimpleInterval<uint> ElementaryAScanDecimationFactorInterval { get; }

        public TotalFocusingMethodCapabilities TotalFocusingMethodCapabilities { get; }

        public IReadOnlyDictionary<ushort, FilterInfo> Filters { get; }

        public IEnumerable<FmcMode> FmcModes { get; }

        public SimpleInterval<uint> UsableElementsInterval { get; }

        public IReadOnlyList<MatrixCaptureType> MatrixCaptureTypes { get; }

        public ushort MaximumFiringLawQuantity { get; }

        /// <summary>
        /// The VSA capabilities argument is the only report not checked for null, because a null
        /// value selects the fallback values below.
        /// </summary>
        public FullMatrixCaptureTechnologyCapabilities(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            ITotalFocusingMethodCapabilities hsgTotalFocusingMethodCapabilities,
            IFullMatrixCaptureFilterCapabilities hsgFullMatrixCaptureFilterCapabilities,
            IFullMatrixCaptureVsaCapabilities hsgFullMatrixCaptureVsaCapabilities,
            uint totalUsableElements)
        {
            if (hsgFullMatrixCaptureCapabilities == null)
            {
                throw new ArgumentNullException(nameof(hsgFullMatrixCaptureCapabilities));
            }

            if (hsgTotalFocusingMethodCapabilities == null)
            {
                throw new ArgumentNullException(nameof(hsgTotalFocusingMethodCapabilities));
            }

            if (hsgFullMatrixCaptureFilterCapabilities == null)
            {
                throw new ArgumentNullException(nameof(hsgFullMatrixCaptureFilterCapabilities));
            }

            // Built from the Decibel and TenthOfDecibel unit types. Both the gain bounds and the
            // gain resolution pass through this converter, so they agree in unit.
            UnitConverter<double> tenthOfDecibelToDecibelConverter = new UnitConverter<double>(
                UnitType.Decibel,
                UnitType.TenthOfDecibel);

            UnitConverter<double> nsToSecConverter = new UnitConverter<double>(
                UnitType.Second,
                UnitType.Nanosecond);

            // Materializes the voltages with ToList, so later changes to the gateway's collection
            // do not affect this list.
            PulserVoltages = hsgFullMatrixCaptureCapabilities.AvailableVoltages
                                                             .Select(voltage => voltage.VoltageValue)
                                                             .ToList();

            MaximumElementQuantity = hsgFullMatrixCaptureCapabilities.MaximumElementQuantity;
            PulserQuantityInterval = new SimpleInterval<uint>(1u, MaximumElementQuantity);
            ReceiverQuantityInterval = new SimpleInterval<uint>(1u, MaximumElementQuantity);

            // Uses the VSA element limit only when a VSA object exists and reports support.
            // Otherwise it copies the plain limit, so the VSA pulser and receiver intervals then
            // match the non-VSA ones.
            MaximumElementQuantityVsa = hsgFullMatrixCaptureVsaCapabilities != null &&
                                        hsgFullMatrixCaptureVsaCapabilities.IsVsaSupported
                                            ? hsgFullMatrixCaptureVsaCapabilities.MaximumElementQuantity
                                            : MaximumElementQuantity;
            PulserQuantityIntervalVsa = new SimpleInterval<uint>(1u, MaximumElementQuantityVsa);
            ReceiverQuantityIntervalVsa = new SimpleInterval<uint>(1u, MaximumElementQuantityVsa);

            PulseWidthResolution = nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.ResolutionPulseWidth);
            PulseWidthInterval = InitializePulseWidthInterval(hsgFullMatrixCaptureCapabilities, nsToSecConverter);

            AnalogGainResolution = tenthOfDecibelToDecibelConverter.Convert(
                hsgFullMatrixCaptureCapabilities.ResolutionGain);
            AnalogGainInterval = InitializeCapabilitiesRelativeToGain(
                hsgFullMatrixCaptureCapabilities,
                tenthOfDecibelToDecibelConverter);
            FullMatrixCaptureSettingsQuantityInterval = InitializeSettingsQuantityInterval(
                hsgFullMatrixCaptureCapabilities);
            TotalFocusingMethodContextQuantityInterval = InitializeContextQuantityInterval(
                hsgFullMatrixCaptureCapabilities);
            ElementaryAScanStartResolution = nsToSecConverter.Convert(
                hsgFullMatrixCaptureCapabilities.ResolutionAScanStart);
            ElementaryAScanLengthResolution = nsToSecConverter.Convert(
                hsgFullMatrixCaptureCapabilities.ResolutionAScanLength);
            // The decimation interval starts at 0, unlike the count intervals, which start at 1.
            ElementaryAScanDecimationFactorInterval = new SimpleInterval<uint>(
                0,
                hsgFullMatrixCaptureCapabilities.MaximumDecimationFactor);
            ElementaryAScanLengthInterval = InitializeAScanLengthInterval(
                hsgFullMatrixCaptureCapabilities,
                nsToSecConverter);
            ElementaryAScanStartInterval = InitializeAScanStartInterval(
                hsgFullMatrixCaptureCapabilities,
                nsToSecConverter);
            TotalFocusingMethodCapabilities = new TotalFocusingMethodCapabilities(hsgTotalFocusingMethodCapabilities);
            Filters = GetFilters(hsgFullMatrixCaptureFilterCapabilities);
            FmcModes = HsgBridgeToBusinessFilterConversionUtils.ConvertSupportedFmcModeTypes(
                hsgFullMatrixCaptureCapabilities.AvailableFMCMode);
            // Passes null when there is no VSA object, which InitializeMatrixCaptureTypes treats
            // like supported VSA.
            MatrixCaptureTypes =
                InitializeMatrixCaptureTypes(hsgFullMatrixCaptureVsaCapabilities?.IsVsaSupported);
            // This limit is read from the VSA object whenever that object exists, even when it
            // reports IsVsaSupported as false.
            MaximumFiringLawQuantity = InitializeMaximumFiringLawQuantity(hsgFullMatrixCaptureVsaCapabilities);

            UsableElementsInterval = new SimpleInterval<uint>(1u, totalUsableElements);
        }

        /// <summary>
        /// Returns 1024 only for a null VSA object. A non-null object's own value is returned as
        /// reported.
        /// </summary>
        private static ushort InitializeMaximumFiringLawQuantity(
            IFullMatrixCaptureVsaCapabilities hsgFullMatrixCaptureVsaCapabilities)
        {
            return hsgFullMatrixCaptureVsaCapabilities == null
                       ? DefaultMaximumFiringLawQuantity
                       : hsgFullMatrixCaptureVsaCapabilities.MaximumFiringLawQuantity;
        }

        /// <summary>
        /// With null or true, both full matrix capture and plane wave imaging are offered. With
        /// false, only full matrix capture is offered. Each call returns a new array.
        /// </summary>
        private static IReadOnlyList<MatrixCaptureType> InitializeMatrixCaptureTypes(bool? isVsaSupported)
        {
            if (!isVsaSupported.HasValue)
            {
                return new[] { MatrixCaptureType.FullMatrixCapture, MatrixCaptureType.PlaneWaveImaging };
            }

            return isVsaSupported.Value
                       ? new[] { MatrixCaptureType.FullMatrixCapture, MatrixCaptureType.PlaneWaveImaging }
                       : new[] { MatrixCaptureType.FullMatrixCapture };
        }

        private static SimpleInterval<double> InitializeAScanLengthInterval(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            IConverter<double, double> nsToSecConverter)
        {
            return new SimpleInterval<double>(
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MinimumAScanLength),
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MaximumAScanLength));
        }

        private static SimpleInterval<double> InitializeAScanStartInterval(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            IConverter<double, double> nsToSecConverter)
        {
            return new SimpleInterval<double>(
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MinimumAScanStart),
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MaximumAScanStart));
        }

        private static SimpleInterval<double> InitializePulseWidthInterval(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            IConverter<double, double> nsToSecConverter)
        {
            return new SimpleInterval<double>(
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MinimumPulseWidth),
                nsToSecConverter.Convert(hsgFullMatrixCaptureCapabilities.MaximumPulseWidth));
        }

        /// <summary>
        /// The upper bound comes from the device's maximum total-focusing-method column quantity.
        /// </summary>
        private static SimpleInterval<uint> InitializeContextQuantityInterval(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities)
        {
            return new SimpleInterval<uint>(
                1,
                hsgFullMatrixCaptureCapabilities.MaximumTotalFocusingMethodColumnQuantity);
        }

        /// <summary>
        /// The upper bound comes from the device's maximum FMC context quantity, so the number of
        /// FMC settings runs from 1 to that maximum.
        /// </summary>
        private static SimpleInterval<uint> InitializeSettingsQuantityInterval(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities)
        {
            return new SimpleInterval<uint>(1, hsgFullMatrixCaptureCapabilities.MaximumFullMatrixCaptureContextQuantity);
        }

        /// <summary>
        /// Converts both gain bounds with the same converter as AnalogGainResolution. For example,
        /// if the device reports 0 and 800 in tenths of a decibel, the result is 0 to 80 dB.
        /// </summary>
        private static SimpleInterval<double> InitializeCapabilitiesRelativeToGain(
            IFullMatrixCaptureCapabilities hsgFullMatrixCaptureCapabilities,
            IConverter<double, double> tenthOfDecibelToDecibelConverter)
        {
            return new SimpleInterval<double>(
                tenthOfDecibelToDecibelConverter.Convert(hsgFullMatrixCaptureCapabilities.MinimumGain),
                tenthOfDecibelToDecibelConverter.Convert(hsgFullMatrixCaptureCapabilities.MaximumGain));
        }

        /// <summary>
        /// Builds the filter map keyed by each definition's DriverValue, so every DriverValue must
        /// be distinct for Add to succeed. Equality between filters is decided by FilterInfo's
        /// Equals.
        /// </summary>
        private static Dictionary<ushort, FilterInfo> GetFilters(IFullMatrixCaptureFilterCapabilities filterCaps)
        {
            Dictionary<ushort, FilterInfo> availableFilters = new Dictionary<ushort, FilterInfo>();

            // A reported quantity of 0 short-circuits to an empty map without reading
            // FilterDefinition.
            if (filterCaps.Quantity == 0)
            {
                return availableFilters;
            }

            foreach (FullMatrixCaptureFilterDef filterDef in filterCaps.FilterDefinition)
            {
                FilterInfo currentBusinessFilterInfo =
                    HsgBridgeToBusinessFilterConversionUtils.CreateBusinessFilterFromHsgFmcFilter(filterDef);

                // The linear scan over Values makes this check quadratic in the number of filters.
                if (!availableFilters.Values.Contains(currentBusinessFilterInfo))
                {
                    availableFilters.Add(filterDef.DriverValue, currentBusinessFilterInfo);
                }
                else
                {
                    // A duplicate can only be found once the map already holds an entry, so First
                    // always finds something here. If the first filter is A and a later filter
                    // equals A, the result keeps just a copy of that first entry under its key.
                    var defaultBusinessFilterInfo = availableFilters.First();
                    availableFilters = new Dictionary<ushort, FilterInfo>
                    {
                        {defaultBusinessFilterInfo.Key, new FilterInfo(defaultBusinessFilterInfo.Value)}
                    };
                    DiagnosticSingleton.Instance.Logger.LogError(
                        "Unable to understand filtering capability advertised by device. " +
                        $"Filter {currentBusinessFilterInfo} was already in available filter list when trying to add it. " +
                        "Additional differentiation parameters may be necessary.",
                        nameof(GetFilters));
                    // Stops at the first duplicate, so any definitions after it are never
                    // converted.
                    break;
                }
            }

            return availableFilters;
        }
    }
}
