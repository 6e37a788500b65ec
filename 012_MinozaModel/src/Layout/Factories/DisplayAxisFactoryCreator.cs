/*
 * Creates a DisplayAxisFactory and registers every axis configuration with the scan rotation
 * angle. Palette types are registered only when showPalette is true. Each one is then added as
 * vertical and zoomable with the same rotation angle, so a vertical palette at a 90 degree
 * rotation docks Bottom instead of Left.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Utils;
using Units = Minoza.Model.Tool.Units;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Factories
{
    internal static class DisplayAxisFactoryCreator
    {
        public static IDisplayAxisFactory CreateDisplayAxisFactory(
            IEnumerable<LayoutAxisConfiguration> axisConfigurations,
            double scanRotationAngle,
            IZoomCommand zoomCommand,
            bool showPalette,
            params PaletteType[] availablePaletteTypes)
        {
            var displayAxisFactory = new DisplayAxisFactory(zoomCommand);
            displayAxisFactory.AddAxisConfigurations(axisConfigurations, scanRotationAngle);

            // When showPalette is false the requested palette types are ignored.
            if (showPalette)
            {
                // Listing the same palette type twice in availablePaletteTypes throws
                // ArgumentException from AddPaletteConfiguration.
                foreach (var paletteType in availablePaletteTypes)
                {
                    displayAxisFactory.AddPaletteConfiguration(paletteType, Orientation.Vertical, true, scanRotationAngle);
                }
            }

            return displayAxisFactory;
        }
    }
}
