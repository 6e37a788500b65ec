/*
 * Translates filter and full matrix capture descriptions from the hardware gateway layer into
 * business-layer types, and filter types back again. Data-layer filter types travel as ushort
 * codes 0 to 3, mapped one to one onto HIGH_PASS, LOW_PASS, RF and BAND_PASS in both directions,
 * so the two filter-type converters are inverses. The FilterInfo builders reuse these converters
 * and copy frequencies unchanged. Every switch throws NotSupportedException for a value it does
 * not list, so a new code or enum member must be added here before it converts.
 */
using HALServiceGatewayBridge;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Capabilities
{
    public static class DataLayerToBusinessFilterConversionUtils
    {
        /// <summary>
        /// Converts a Data layer filter type to a business filter type
        /// </summary>
        public static FilterType ConvertFromDataLayerFilterType(ushort dataLayerFilterType)
        {
            // Any code above 3 throws; for example, 4 raises NotSupportedException rather than
            // falling back to a default type.
            switch (dataLayerFilterType)
            {
                case 0: return FilterType.HIGH_PASS;
                case 1: return FilterType.LOW_PASS;
                case 2: return FilterType.RF;
                case 3: return FilterType.BAND_PASS;
                default: throw new NotSupportedException(string.Format("The filter type {0} is not supported.", dataLayerFilterType));
            }
        }

        /// <summary>
        /// Converts a business filter type to a Data layer filter type
        /// </summary>
        public static ushort ConvertToDataLayerFilterType(FilterType type)
        {
            // ConvertFromDataLayerFilterType(ConvertToDataLayerFilterType(RF)) gives back RF by
            // way of code 2.
            switch (type)
            {
                case FilterType.HIGH_PASS: return 0;
                case FilterType.LOW_PASS: return 1;
                case FilterType.RF: return 2;
                case FilterType.BAND_PASS: return 3;
                default: throw new NotSupportedException(string.Format("The filter type {0} is not supported.", type));
            }
        }

        /// <summary>
        /// Creates a business filter infos from a Datalayer filter infos
        /// </summary>
        public static FilterInfo CreateBusinessFilterInfosFromDataLayerInfos(IFilterInfo filter)
        {
            // The last argument is true only when the data-layer characterization includes
            // CENTER_FREQ_AVAILABLE, and an unknown type code throws before any FilterInfo is
            // built.
            return new FilterInfo(
                ConvertFromDataLayerFilterType(filter.Type()),
                filter.CutOffFreqFirst(),
                filter.CutOffFreqSecond(),
                filter.CenterFreq(),
                filter.Characterization().Contains(FilterCharacterization.CENTER_FREQ_AVAILABLE));
        }

        /// <summary>
        /// CutOffFreq must hold at least two entries: index 0 becomes the first cut-off and index 1
        /// the second. Center frequency availability is always reported as false here.
        /// </summary>
        public static FilterInfo CreateBusinessFilterFromHsgFmcFilter(FullMatrixCaptureFilterDef hsgFilter)
        {
            return new FilterInfo(ConvertFromHsgFmcFilterType(hsgFilter.Type),
                                  hsgFilter.CutOffFreq[0],
                                  hsgFilter.CutOffFreq[1],
                                  hsgFilter.CenterFreq,
                                  false);
        }

        private static FilterType ConvertFromHsgFmcFilterType(FmcFilterType type)
        {
            switch (type)
            {
                // NO_FILTER and HIGH_PASS both yield HIGH_PASS, so the business type alone cannot
                // tell them apart.
                case FmcFilterType.NO_FILTER: return FilterType.HIGH_PASS;
                case FmcFilterType.HIGH_PASS: return FilterType.HIGH_PASS;
                case FmcFilterType.RF_PASS: return FilterType.RF;
                case FmcFilterType.BAND_PASS: return FilterType.BAND_PASS;
                default: throw new NotSupportedException(string.Format("The Fmc filter type {0} is not supported.", type));
            }
        }

        /// <summary>
        /// Yields one FmcMode per input entry in the same order, with duplicates kept. An
        /// unsupported mode throws, and no partial list is returned.
        /// </summary>
        public static IEnumerable<FmcMode> ConvertSupportedFmcModeTypes(List<AvailableFmcMode> availableFMCMode)
        {
            List<FmcMode> FMCModeTypes = new List<FmcMode>();
            foreach (AvailableFmcMode fmcMode in availableFMCMode)
            {
                FmcMode fmcModeType = ConvertFromHsgFmcModeType(fmcMode.FmcMode);
                FMCModeTypes.Add(fmcModeType);
            }
            return FMCModeTypes;
        }

        private static FmcMode ConvertFromHsgFmcModeType(FmcModeType type)
        {
            switch (type)
            {
                case FmcModeType.FMC: return FmcMode.FMC;
                case FmcModeType.TFM: return FmcMode.TFM;
                case FmcModeType.PWI: return FmcMode.PWI;
                case FmcModeType.DDF: return FmcMode.DDF;
                case FmcModeType.TCFMC: return FmcMode.TCFMC;
                default: throw new NotSupportedException(string.Format("The Fmc mode type {0} is not supported.", type));
            }
        }
    }
}
