/*
 * Resets gate and threshold properties to defaults: a gate is placed relative to an echo position,
 * and the threshold comes from a shared constant.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    public static class CalibrationUtils
    {
        public static void SetGateToDefaultValues(INumericProperty<double> start, INumericProperty<double> width, double echo)
        {
            start.Value = echo * 0.7; // 70% of the displayed echo
            // An echo at 10 gives a start of 7 and a width of 6, so the gate spans 7 to 13 and
            // covers the echo.
            width.Value = echo * 0.6;
        }

        public static void SetThresholdToDefaultValue(INumericProperty<double> threshold)
        {
            threshold.Value = DefaultValues.GateAThreshold;
        }
    }
}
