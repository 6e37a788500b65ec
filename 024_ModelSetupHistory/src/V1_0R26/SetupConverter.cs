/*
 * Converts a palette-and-zoom setup from the R25 model to the R26 model. The public Convert
 * returns null for null input. Otherwise it builds a new R26 object, maps the palette type through
 * the private enum switch and assigns Zoom and Pan across unchanged.
 */
namespace ModelSetupHistory.V1_0R26
{
    using System;
    using V1_0R26;
    using V1_0R25;
    using Minoza.SetupHistoryConverter;

    internal static class SetupConverter
    {
        public static Setup.PaletteZoomSetup Convert(V1_0R25.Setup.PaletteZoomSetup setup, ReflectionConverter.AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PaletteZoomSetup
            {
                PaletteType = Convert(setup.PaletteType),
                Zoom = setup.Zoom,
                Pan = setup.Pan
            };
        }
        
        /// <summary>
        /// Maps each R25 palette type to the R26 value of the same name. TFMZoneOfInfluence is the
        /// one case whose name differs: it becomes TFMAim.
        /// </summary>
        private static Setup.Layout.Scan.Descriptors.PaletteType Convert(V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType paletteType)
        {
            switch (paletteType)
            {
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.Amplitude:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.Amplitude;
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.Position:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.Position;
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.RF:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.RF;
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.TFMZoneOfInfluence:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.TFMAim;
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.TFMAmplitude:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.TFMAmplitude;
                case V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.CouplingCheck:
                    return V1_0R26.Setup.Layout.Scan.Descriptors.PaletteType.CouplingCheck;
            }
            // Any R25 value without a case above, such as an undefined value cast to the enum,
            // ends here, so the whole conversion throws instead of choosing a default.
            throw new ArgumentOutOfRangeException("paletteType", paletteType, null);
        }
    }
}
