/*
 * Translates filter and full-matrix-capture data between the hardware bridge types and the
 * business model. DataLayerFilterInfo wraps a business FilterInfo so it can be handed out as an
 * IFilterInfo, and CreateBusinessFilterInfosFromDataLayerInfos rebuilds a FilterInfo from an
 * IFilterInfo. Through that pair, the type, the cutoffs, the center frequency and the TOFD flag
 * survive a round trip. Every type conversion is an explicit switch that throws
 * NotSupportedException for a value with no case. The one exception is the FMC modes QTFM and
 * QTFMFast, which the list conversion drops instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using HALServiceGatewayBridge;

using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

using BusinessFilterType = Minoza.Model.Filter.FilterType;
using BusinessFmcModeType = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Read-only adapter: each method reads the wrapped filter when called rather than copying
    /// values at construction.
    /// </summary>
    public class DataLayerFilterInfo : IFilterInfo
    {
        private readonly FilterInfo _filter;

        public DataLayerFilterInfo(FilterInfo filter)
        {
            _filter = filter;
        }

        public ushort Type()
        {
            return HsgBridgeToBusinessFilterConversionUtils.ConvertToDataLayerFilterType(_filter.Type);
        }

        /// <summary>
        /// Always 0, whatever filter is wrapped.
        /// </summary>
        public ushort CorrespondingDrvValue()
        {
            return 0;
        }

        public double CenterFreq()
        {
            return _filter.CenterFreq;
        }

        public double CutOffFreqFirst()
        {
            return _filter.LowerCutoffFrequency;
        }

        public double CutOffFreqSecond()
        {
            return _filter.UpperCutoffFrequency;
        }

        /// <summary>
        /// Yields either an empty set or only TOFD_GAIN, matching the single flag that
        /// CreateBusinessFilterInfosFromDataLayerInfos reads back with Contains.
        /// </summary>
        public IReadOnlyCollection<FilterCharacterization> Characterization()
        {
            if (!_filter.HasTofdCustomization)
            {
                return new FilterCharacterization[] { };
            }

            return new[] { FilterCharacterization.TOFD_GAIN };
        }
    }

    public static class HsgBridgeToBusinessFilterConversionUtils
    {
        /// <summary>
        /// Unknown codes throw rather than fall back, so an unmapped data-layer type fails here
        /// instead of quietly becoming None.
        /// </summary>
        public static BusinessFilterType ConvertFromDataLayerFilterType(ushort dataLayerFilterType)
        {
            switch (dataLayerFilterType)
            {
                case FilterTypes.NONE:
                    return BusinessFilterType.None;
                case FilterTypes.BANDPASS:
                    return BusinessFilterType.BandPass;
                case FilterTypes.LOWPASS:
                    return BusinessFilterType.LowPass;
                case FilterTypes.HIGHPASS:
                    return BusinessFilterType.HighPass;
                default:
                    throw new NotSupportedException(string.Format("The filter type {0} is not supported.", dataLayerFilterType));
            }
        }

        public static ushort ConvertToDataLayerFilterType(BusinessFilterType type)
        {
            switch (type)
            {
                case BusinessFilterType.None:
                    return FilterTypes.NONE;
                case BusinessFilterType.BandPass:
                    return FilterTypes.BANDPASS;
                case BusinessFilterType.LowPass:
                    return FilterTypes.LOWPASS;
                case BusinessFilterType.HighPass:
                    return FilterTypes.HIGHPASS;
                default:
                    throw new NotSupportedException(string.Format("The filter type {0} is not supported.", type));
            }
        }

        /// <summary>
        /// Arguments go in the order type, first cutoff, second cutoff, center, TOFD flag;
        /// DataLayerFilterInfo maps the first and second cutoffs to the lower and upper cutoff
        /// frequencies.
        /// </summary>
        public static FilterInfo CreateBusinessFilterInfosFromDataLayerInfos(IFilterInfo filter)
        {
            return new FilterInfo(
                ConvertFromDataLayerFilterType(filter.Type()),
                filter.CutOffFreqFirst(),
                filter.CutOffFreqSecond(),
                filter.CenterFreq(),
                filter.Characterization().Contains(FilterCharacterization.TOFD_GAIN));
        }

        /// <summary>
        /// CutOffFreq must hold at least two entries, index 0 becoming the first cutoff and index 1
        /// the second; filters built here never carry the TOFD flag.
        /// </summary>
        public static FilterInfo CreateBusinessFilterFromHsgFmcFilter(FullMatrixCaptureFilterDef hsgFilter)
        {
            return new FilterInfo(
                ConvertFromHsgFmcFilterType(hsgFilter.Type),
                hsgFilter.CutOffFreq[0],
                hsgFilter.CutOffFreq[1],
                hsgFilter.CenterFreq,
                false);
        }

        private static BusinessFilterType ConvertFromHsgFmcFilterType(FmcFilterType type)
        {
            switch (type)
            {
                case FmcFilterType.None:
                    return BusinessFilterType.None;
                case FmcFilterType.BandPass:
                    return BusinessFilterType.BandPass;
                case FmcFilterType.LowPass:
                    return BusinessFilterType.LowPass;
                case FmcFilterType.HighPass:
                    return BusinessFilterType.HighPass;
                default:
                    throw new NotSupportedException(string.Format("The Fmc filter type {0} is not supported.", type));
            }
        }

        /// <summary>
        /// Keeps the input order. QTFM and QTFMFast entries are skipped silently, but any other
        /// mode without a mapping throws and aborts the whole conversion, and an empty list gives
        /// an empty result.
        /// </summary>
        public static IEnumerable<BusinessFmcModeType> ConvertSupportedFmcModeTypes(List<AvailableFmcMode> availableFMCMode)
        {
            List<BusinessFmcModeType> convertedAvailableModes = new List<BusinessFmcModeType>();

            foreach (var hsgFmcMode in availableFMCMode)
            {
                if (hsgFmcMode.FmcMode != FmcModeType.QTFM && hsgFmcMode.FmcMode != FmcModeType.QTFMFast)
                {
                    BusinessFmcModeType businessFmcMode = ConvertFromHsgFmcModeType(hsgFmcMode.FmcMode);
                    convertedAvailableModes.Add(businessFmcMode);
                }
            }

            return convertedAvailableModes;
        }

        /// <summary>
        /// Each hardware mode maps to one business mode whose name does not mirror it, so check
        /// this table rather than matching by name.
        /// </summary>
        private static BusinessFmcModeType ConvertFromHsgFmcModeType(FmcModeType type)
        {
            switch (type)
            {
                case FmcModeType.Fmc:
                    return BusinessFmcModeType.FMC_Mode_Real;
                case FmcModeType.Tfm:
                    return BusinessFmcModeType.FMC_Mode_Real_Img;
                case FmcModeType.FittedSkewTFM:
                    return BusinessFmcModeType.FMC_Mode_Real_Img_Phase;
                case FmcModeType.TruncatedTFM:
                    return BusinessFmcModeType.FMC_Mode_Real_Phase;
                case FmcModeType.XZ:
                    return BusinessFmcModeType.FMC_Mode_Phase;
                default:
                    throw new NotSupportedException(string.Format("The Fmc mode type {0} is not supported.", type));
            }
        }
    }
}
