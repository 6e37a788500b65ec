/*
 * Converts gate threshold and polarity between application values and HSG gate configurations,
 * always working on the first entry of the configuration answer. Thresholds are carried as percent
 * multiplied by 1000 in an unsigned integer. The conversions toward HSG modify the passed
 * configuration in place and return its first entry.
 */
using Minoza.Model.UltrasoundTechnology.Gate;
using System.Collections.Generic;
using System.Linq;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Programming.Online
{
    internal static class ApplicationHsgConversions
    {
        /// <summary>
        /// Reads only the first level of the first gate; for example, a stored threshold of 12500
        /// gives 12.5 percent.
        /// </summary>
        public static double ConvertThresholdFromHsgToApplication(GateConfigAnswer gateConfig)
        {
            var firstGateConfig = gateConfig.FirstOrDefault().Value;
            var firstLevelIndex = 0;
            return firstGateConfig.GateLevels[firstLevelIndex].Threshold / 1000d; // business is in percent
        }
        /// <summary>
        /// Replaces all existing levels with one level. The cast truncates, so 12.3456 percent is
        /// stored as 12345 and reads back as 12.345.
        /// </summary>
        public static GateConfig ConvertThresholdFromApplicationToHsg(double thresholdInPercent, GateConfigAnswer originalConfig)
        {
            var levels = new List<GateLevel>();

            var singleLevel = new GateLevel();
            var thresholdInPercentAccuracy1000 = (uint)(thresholdInPercent * 1000d);
            singleLevel.Threshold = thresholdInPercentAccuracy1000;
            levels.Add(singleLevel);

            originalConfig.First().Value.GateLevels = levels;
            return originalConfig.Values.First();
        }

        /// <summary>
        /// Positive and Negative select the matching half-wave mode; any other polarity selects the
        /// positive-or-negative full-wave mode.
        /// </summary>
        public static GateConfig ConvertPolarityFromApplicationToHsg(GateSignalPolarity polarity, GateConfigAnswer gateConfigAnswer)
        {
            var firstGateConfig = gateConfigAnswer.First().Value;
            if (polarity == GateSignalPolarity.Positive)
            {
                firstGateConfig.ThresholdMode = GateThresholdMode.Enum.AbsolutePositiveAmplitude; //HalfWave
            }
            else if (polarity == GateSignalPolarity.Negative)
            {
                firstGateConfig.ThresholdMode = GateThresholdMode.Enum.AbsoluteNegativeAmplitude; //HalfWave
            }
            else
            {
                firstGateConfig.ThresholdMode = GateThresholdMode.Enum.AbsolutePositiveOrNegativeAmplitude; //FullWave
            }
            return firstGateConfig;
        }

        /// <summary>
        /// Inverse of the mapping above; every other threshold mode reads back as Absolute.
        /// </summary>
        public static GateSignalPolarity ConvertPolarityFromHsgToApplication(GateConfig gateConfig)
        {
            if (gateConfig.ThresholdMode == GateThresholdMode.Enum.AbsolutePositiveAmplitude)
            {
                return GateSignalPolarity.Positive;
            }
            if (gateConfig.ThresholdMode == GateThresholdMode.Enum.AbsoluteNegativeAmplitude)
            {
                return GateSignalPolarity.Negative;
            }
            return GateSignalPolarity.Absolute;
        }
    }
}
