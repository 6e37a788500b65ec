using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Utils
{
    /// <summary>Set of colors used by a Ruler.</summary>
    public readonly struct RulerColorSet
    {
        /// <summary>Gets the color of the ruler.</summary>
        public BaseUtil.Net.Value.Presentation.Color Color { get; }

        /// <summary>Gets the text color used with the associated ruler color.</summary>
        public BaseUtil.Net.Value.Presentation.Color TextColor { get; }

        /// <summary>Initializes a new instance of the <see cref="RulerColorSet"/> struct.</summary>
        /// <param name="color"><see cref="Color"/>.</param>
        /// <param name="textColor"><see cref="TextColor"/>.</param>
        public RulerColorSet(BaseUtil.Net.Value.Presentation.Color color, BaseUtil.Net.Value.Presentation.Color textColor)
        {
            Color = color;
            TextColor = textColor;
        }
    }

    /// <summary>
    /// ColorUtils class movable from this location to another one, if needed.
    /// In fact, this class owns all InternalRuler colors of OmniScan.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// Gets the color corresponding to the ruler for the input axis using the current
        /// ultrasound correction type setting (for ultrasound axes only).
        /// </summary>
        /// <param name="axisType">One of the ruler types.</param>
        /// <param name="ultrasoundCorrectionType">Ultrasound correction type.</param>
        /// <returns>Returns the color set of the ruler corresponding to the input axis type.</returns>
        public static RulerColorSet GetRulerColorSet(AxisType axisType, UltrasoundCorrectionType ultrasoundCorrectionType = default)
        {
            // Part axes pair their ruler color with the dark-ruler text color; every other fixed
            // axis uses the light-ruler text color.
            switch (axisType)
            {
                case AxisType.Amplitude:
                    return new RulerColorSet(UltrasoundColors.AmplitudeRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.Angle:
                    return new RulerColorSet(UltrasoundColors.AngleRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.VolumetricDepth:
                    return new RulerColorSet(UltrasoundColors.VolumetricDepthRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.ScanPlanVolumetricDepth:
                    return new RulerColorSet(UltrasoundColors.PartDepthRulerColor, UltrasoundColors.TextColorForDarkRulerColor);

                case AxisType.Index:
                    return new RulerColorSet(UltrasoundColors.IndexRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.Scan:
                    return new RulerColorSet(UltrasoundColors.ScanRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                // Only the Pa ruler follows the caller's correction type, so its color changes
                // with the true depth, full path or half path setting.
                case AxisType.Ultrasound:
                    return GetUltrasoundAxisColor(ultrasoundCorrectionType);

                // The Wedge ruler always uses the full path color, whatever correction type is
                // passed in.
                case AxisType.UncorrectedUltrasound:
                    return GetUltrasoundAxisColor(UltrasoundCorrectionType.FullPath);

                case AxisType.Vpa:
                    return new RulerColorSet(UltrasoundColors.VpaRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.VolumetricIndex:
                    return new RulerColorSet(UltrasoundColors.VolumetricIndexRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.ScanPlanVolumetricIndex:
                    return new RulerColorSet(UltrasoundColors.PartIndexRulerColor, UltrasoundColors.TextColorForDarkRulerColor);

                case AxisType.VolumetricScan:
                    return new RulerColorSet(UltrasoundColors.VolumetricScanRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case AxisType.ScanPlanVolumetricScan:
                    return new RulerColorSet(UltrasoundColors.PartScanRulerColor, UltrasoundColors.TextColorForDarkRulerColor);

                // Any axis type without a case here, including values added to AxisType later,
                // throws instead of falling back to a color.
                default:
                    throw new System.NotSupportedException($"Invalid or unsupported axis type '{axisType}'.");
            }
        }

        /// <summary>Gets the color corresponding to the ultrasound-related ruler.</summary>
        /// <param name="ultrasoundCorrectionType">Represents an ultrasound-related ruler.</param>
        /// <returns>Returns the sound-related color set.</returns>
        public static RulerColorSet GetUltrasoundAxisColor(UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            // All three sound path colors pair with the light-ruler text color.
            switch (ultrasoundCorrectionType)
            {
                case UltrasoundCorrectionType.TrueDepth:
                    return new RulerColorSet(UltrasoundColors.UltrasoundTrueDepthRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case UltrasoundCorrectionType.FullPath:
                    return new RulerColorSet(UltrasoundColors.UltrasoundFullPathRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                case UltrasoundCorrectionType.HalfPath:
                    return new RulerColorSet(UltrasoundColors.UltrasoundHalfPathRulerColor, UltrasoundColors.TextColorForLightRulerColor);

                // A correction type with no case throws, and that reaches GetRulerColorSet callers
                // through the Pa axis.
                default:
                    throw new System.NotSupportedException($"Invalid or unsupported ultrasound correction type '{ultrasoundCorrectionType}'.");
            }
        }
    }
}
