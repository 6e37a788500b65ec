/*
 * Supplies the colours used for scans, A-scans, cursors, rulers, grids and gates. A few are fixed
 * fields; the rest are properties that start from a private default and can be replaced by a WPF
 * application resource stored under the property's own name. Each read of such a property goes
 * through OverrideFromResources, which checks whether the WPF framework assembly is loaded and
 * only then lets OverrideFromApplicationResources look in the running application's resources,
 * falling back to the default at each miss. GetGridColor and GetGateColor map a choice onto one of
 * these properties and return Transparent for anything they do not handle. The only mutable state
 * is the flag recording that WPF was found.
 */
namespace Minoza.Model.Display.Colors 
{
    using System.Linq;
    using System.Windows;
    using BaseUtil.Net.Value.Presentation;
    using UltrasoundTechnology.Gate;

    public static class UltrasoundColors
    {
        /// <summary>
        /// Defaults for the themed properties below. The constructor takes alpha first and then
        /// red, green and blue, the same order OverrideFromApplicationResources uses when it copies
        /// a resource colour, so a leading 255 means fully opaque.
        /// </summary>
        static readonly Color DefaultScanBackgroundColor = new Color(255, 37, 37, 38);
        static readonly Color DefaultAScanBackgroundColor = new Color(255, 0x00, 0x00, 0x00);
        static readonly Color DefaultAScanSignalColor = new Color(255, 0xFF, 0xFF, 0x00);
        static readonly Color DefaultAScanWarningColor = new Color(255, 0xFF, 0x00, 0x00);
        static readonly Color DefaultEnvelopeSignalColor = new Color(255, 0x00, 0xFF, 0x00);
        /// <summary>
        /// Several defaults share a value, such as this one and DefaultAScanWarningColor, yet each
        /// can be overridden on its own because their resource keys differ.
        /// </summary>
        static readonly Color DefaultReferenceCursorColor = new Color(255, 0xFF, 0x00, 0x00);
        static readonly Color DefaultReferenceCursorShadowColor = new Color(255, 0xFF, 0xFF, 0xFF);
        static readonly Color DefaultMeasureCursorColor = new Color(255, 0x00, 0x80, 0x00);
        static readonly Color DefaultMeasureCursorShadowColor = new Color(255, 0xC0, 0xFF, 0xC0);
        static readonly Color DefaultDataCursorColor = new Color(255, 0x00, 0x00, 0xFF);
        static readonly Color DefaultDataCursorShadowColor = new Color(255, 0xFF, 0xFF, 0xFF);
        static readonly Color DefaultCenterLineColor = new Color(255, 0x00, 0xFF, 0x00);
        static readonly Color DefaultCenterLineShadowColor = new Color(255, 0xC0, 0xFF, 0xC0);
        static readonly Color DefaultMultiContextAScanSignalColor = new Color(255, 0x80, 0x80, 0x80);
        static readonly Color DefaultTextColorForLightRulerColor = new Color(255, 0x00, 0x00, 0x00);
        static readonly Color DefaultTextColorForDarkRulerColor = new Color(255, 0xFF, 0xFF, 0xFF);
        static readonly Color DefaultCursorLabelColorForTofd = new Color(255, 0xFF, 0x00, 0x80);
        static readonly Color DefaultAmplitudeRulerColor = new Color(255, 207, 255, 83);
        static readonly Color DefaultUltrasoundFullPathRulerColor = new Color(255, 255, 200, 255);
        static readonly Color DefaultUltrasoundHalfPathRulerColor = new Color(255, 255, 100, 255);
        static readonly Color DefaultUltrasoundTrueDepthRulerColor = new Color(255, 155, 100, 155);
        static readonly Color DefaultScanRulerColor = new Color(255, 176, 249, 249);
        static readonly Color DefaultIndexRulerColor = new Color(255, 190, 255, 130);
        static readonly Color DefaultAngleRulerColor = new Color(255, 107, 107, 107);
        static readonly Color DefaultVpaRulerColor = new Color(255, 107, 107, 107);
        static readonly Color DefaultVolumetricScanRulerColor = new Color(255, 0, 180, 180);
        static readonly Color DefaultVolumetricIndexRulerColor = new Color(255, 0, 187, 0);
        static readonly Color DefaultVolumetricDepthRulerColor = new Color(255, 100, 65, 100);
        static readonly Color DefaultPartScanRulerColor = new Color(255, 9, 89, 89);
        static readonly Color DefaultPartIndexRulerColor = new Color(255, 0, 95, 0);
        static readonly Color DefaultPartDepthRulerColor = new Color(255, 100, 65, 100);
        static readonly Color DefaultAScanGridBlackColor = new Color(255, 0x00, 0x00, 0x00);
        static readonly Color DefaultAScanGridBlueColor = new Color(255, 0x00, 0x00, 0xFF);
        static readonly Color DefaultAScanGridGreenColor = new Color(255, 0x00, 0xFF, 0x00);
        static readonly Color DefaultAScanGridRedColor = new Color(255, 0xFF, 0x00, 0x00);
        static readonly Color DefaultAScanGridYellowColor = new Color(255, 0xFF, 0xFF, 0x00);
        static readonly Color DefaultGateAColor = new Color(255, 0xFF, 0x00, 0x00);
        static readonly Color DefaultGateBColor = new Color(255, 0x00, 0xFF, 0x00);
        static readonly Color DefaultGateIColor = new Color(255, 0xFF, 0xFF, 0x00);
        static readonly Color DefaultCursorContrastColor = new Color(255, 200, 200, 200);

        // Colors used straight. No reference to current theme.
        public static readonly Color Transparent = new Color(0x00, 0x00, 0x00, 0x00);
        public static readonly Color White = new Color(255, 255, 255, 255);
        public static readonly Color Black = new Color(255, 0, 0, 0);

        /// <summary>
        /// Both have alpha 100 out of 255, so they are partly see-through: white for Gray and black
        /// for DarkGray.
        /// </summary>
        public static readonly Color Gray = new Color(100, 255, 255, 255);
        public static readonly Color DarkGray = new Color(100, 0x00, 0x00, 0x00);

        public static readonly Color Red = new Color(255, 0xFF, 0x00, 0x00);
        public static readonly Color Blue = new Color(255, 0x00, 0x00, 0xFF);
        public static readonly Color Green = new Color(255, 0x00, 0xFF, 0x00);

        /// <summary>
        /// Also fixed: it is a plain field with no resource key, so no resource can replace it.
        /// </summary>
        public static readonly Color ReferenceBeamColor = new Color(255, 241, 207, 61);
        /// <summary>
        /// Unlike the fields around them, these two are properties that build a new value on every
        /// read, and neither is looked up in the application resources; ScanAreaColor has alpha
        /// 102, so it is partly see-through.
        /// </summary>
        public static Color ScanAreaColor => new Color(102, 0, 255, 0);
        public static Color ScanAreaEdgesColor => new Color(255, 0, 128, 0);

        /// <summary>
        /// Every themed property is resolved afresh on each read, using its own name as the
        /// resource key, so a caller that stores the result will not see later resource changes
        /// while one that reads again will. For example, with no application running,
        /// ScanBackgroundColor returns its default (255, 37, 37, 38).
        /// </summary>
        public static Color ScanBackgroundColor => DefaultScanBackgroundColor.OverrideFromResources("ScanBackgroundColor");

        public static Color AScanBackgroundColor => DefaultAScanBackgroundColor.OverrideFromResources("AScanBackgroundColor");
        public static Color AScanSignalColor => DefaultAScanSignalColor.OverrideFromResources("AScanSignalColor");
        public static Color AScanWarningColor => DefaultAScanWarningColor.OverrideFromResources("AScanWarningColor");
        public static Color EnvelopeSignalColor => DefaultEnvelopeSignalColor.OverrideFromResources("EnvelopeSignalColor");

        public static Color ReferenceCursorColor => DefaultReferenceCursorColor.OverrideFromResources("ReferenceCursorColor");
        public static Color ReferenceCursorShadowColor => DefaultReferenceCursorShadowColor.OverrideFromResources("ReferenceCursorShadowColor");
        public static Color MeasureCursorColor => DefaultMeasureCursorColor.OverrideFromResources("MeasureCursorColor");
        public static Color MeasureCursorShadowColor => DefaultMeasureCursorShadowColor.OverrideFromResources("MeasureCursorShadowColor");
        public static Color DataCursorColor => DefaultDataCursorColor.OverrideFromResources("DataCursorColor");
        public static Color DataCursorShadowColor => DefaultDataCursorShadowColor.OverrideFromResources("DataCursorShadowColor");
        public static Color CenterLineColor => DefaultCenterLineColor.OverrideFromResources("CenterLineColor");
        public static Color CenterLineShadowColor => DefaultCenterLineShadowColor.OverrideFromResources("CenterLineShadowColor");
        public static Color MultiContextAScanSignalColor => DefaultMultiContextAScanSignalColor.OverrideFromResources("MultiContextAScanSignalColor");
        public static Color TextColorForLightRulerColor => DefaultTextColorForLightRulerColor.OverrideFromResources("TextColorForLightRulerColor");
        public static Color TextColorForDarkRulerColor => DefaultTextColorForDarkRulerColor.OverrideFromResources("TextColorForDarkRulerColor");
        public static Color CursorLabelColorForTofd => DefaultCursorLabelColorForTofd.OverrideFromResources("CursorLabelColorForTofd");

        public static Color AmplitudeRulerColor => DefaultAmplitudeRulerColor.OverrideFromResources("AmplitudeRulerColor");
        public static Color UltrasoundFullPathRulerColor => DefaultUltrasoundFullPathRulerColor.OverrideFromResources("UltrasoundFullPathRulerColor");
        public static Color UltrasoundHalfPathRulerColor => DefaultUltrasoundHalfPathRulerColor.OverrideFromResources("UltrasoundHalfPathRulerColor");
        public static Color UltrasoundTrueDepthRulerColor => DefaultUltrasoundTrueDepthRulerColor.OverrideFromResources("UltrasoundTrueDepthRulerColor");
        public static Color ScanRulerColor => DefaultScanRulerColor.OverrideFromResources("ScanRulerColor");
        public static Color IndexRulerColor => DefaultIndexRulerColor.OverrideFromResources("IndexRulerColor");
        public static Color AngleRulerColor => DefaultAngleRulerColor.OverrideFromResources("AngleRulerColor");
        public static Color VpaRulerColor => DefaultVpaRulerColor.OverrideFromResources("VpaRulerColor");
        public static Color VolumetricScanRulerColor => DefaultVolumetricScanRulerColor.OverrideFromResources("VolumetricScanRulerColor");
        public static Color VolumetricIndexRulerColor => DefaultVolumetricIndexRulerColor.OverrideFromResources("VolumetricIndexRulerColor");
        public static Color VolumetricDepthRulerColor => DefaultVolumetricDepthRulerColor.OverrideFromResources("VolumetricDepthRulerColor");
        public static Color PartScanRulerColor => DefaultPartScanRulerColor.OverrideFromResources("PartScanRulerColor");
        public static Color PartIndexRulerColor => DefaultPartIndexRulerColor.OverrideFromResources("PartIndexRulerColor");
        public static Color PartDepthRulerColor => DefaultPartDepthRulerColor.OverrideFromResources("PartDepthRulerColor");

        /// <summary>
        /// The five grid colours that GetGridColor chooses between.
        /// </summary>
        public static Color AScanGridBlackColor => DefaultAScanGridBlackColor.OverrideFromResources("AScanGridBlackColor");
        public static Color AScanGridBlueColor => DefaultAScanGridBlueColor.OverrideFromResources("AScanGridBlueColor");
        public static Color AScanGridGreenColor => DefaultAScanGridGreenColor.OverrideFromResources("AScanGridGreenColor");
        public static Color AScanGridRedColor => DefaultAScanGridRedColor.OverrideFromResources("AScanGridRedColor");
        public static Color AScanGridYellowColor => DefaultAScanGridYellowColor.OverrideFromResources("AScanGridYellowColor");
        public static Color GateAColor => DefaultGateAColor.OverrideFromResources("GateAColor");
        public static Color GateBColor => DefaultGateBColor.OverrideFromResources("GateBColor");
        public static Color GateIColor => DefaultGateIColor.OverrideFromResources("GateIColor");

        public static Color CursorContrastColor => DefaultCursorContrastColor.OverrideFromResources("CursorContrastColor");

        /// <summary>
        /// Returns the themed colour for the chosen grid; each call reads the property again, so it
        /// follows the current resources.
        /// </summary>
        public static Color GetGridColor(AscanGridColorType ascanGridColor)
        {
            switch (ascanGridColor)
            {
                case AscanGridColorType.Black:
                    return AScanGridBlackColor;

                case AscanGridColorType.Blue:
                    return AScanGridBlueColor;

                case AscanGridColorType.Green:
                    return AScanGridGreenColor;

                case AscanGridColorType.Red:
                    return AScanGridRedColor;

                case AscanGridColorType.Yellow:
                    return AScanGridYellowColor;
            }

            // Reached for any value without a case, including integers cast to the enum outside
            // its named members; Transparent has all four channels, alpha included, at zero, so
            // nothing visible is drawn.
            return Transparent;
        }

        /// <summary>
        /// Only gates I, A and B have colours; any other GateID value falls through to Transparent.
        /// </summary>
        public static Color GetGateColor(GateID gateId)
        {
            switch (gateId)
            {
                case GateID.I:
                    return GateIColor;

                case GateID.A:
                    return GateAColor;

                case GateID.B:
                    return GateBColor;
            }
            return Transparent;
        }

        /// <summary>
        /// Falls back to the default colour when no WPF application exists, for example in tests or
        /// tools, and when the key is absent. Where WPF is not even loaded (Mono has none), the
        /// resources are not looked at, so that their types are never needed.
        /// </summary>
        static Color OverrideFromResources(this Color color, string resourceKey)
        {
            // A loaded assembly stays loaded, so the search stops once WPF has been found.
            if (!_isWpfLoaded)
            {
                // Until the assembly appears, every call repeats this scan over all loaded
                // assemblies, comparing simple names only, so WPF loaded after the first reads is
                // still picked up later.
                _isWpfLoaded = System.AppDomain.CurrentDomain.GetAssemblies().Any(assembly => assembly.GetName().Name == "PresentationFramework");
            }
            return _isWpfLoaded ? color.OverrideFromApplicationResources(resourceKey) : color;
        }

        /// <summary>
        /// Shared by all the themed properties; set only by the scan above and never cleared, so
        /// once true no further scans happen.
        /// </summary>
        static bool _isWpfLoaded;

        /// <summary>
        /// Reached only after PresentationFramework is known to be loaded; this is the one method
        /// that touches Application and the WPF Color type.
        /// </summary>
        static Color OverrideFromApplicationResources(this Color color, string resourceKey)
        {
            if (Application.Current == null)
            {
                return color;
            }
            // A key missing from the resource dictionary reads as null and gives no value, so the
            // default is kept; a resource under that key of any type other than the WPF Color,
            // such as a brush, makes this cast throw instead of falling back.
            var resourceColor = (System.Windows.Media.Color?)Application.Current.Resources[resourceKey];
            if (!resourceColor.HasValue)
            {
                return color;
            }

            // Copies the four channels into the Color type used by this class, keeping alpha
            // first; a resource with A 255, R 10, G 20, B 30 becomes new Color(255, 10, 20, 30).
            return new Color(resourceColor.Value.A, resourceColor.Value.R, resourceColor.Value.G, resourceColor.Value.B);
        }
    }
}
