/*
 * Builds an S-scan whose axis factory offers amplitude and RF palettes and whose cursors come from
 * the descriptor's axes settings. The descriptor's flags, including the palette ruler and
 * ShowVpaAxis, are copied onto the scan.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal static class SScanFactory
    {
        public static SScan Create(Func<bool> showCursors, LayoutSScanDescriptor scanDescriptor,
            IZoomCommand zoomCommand)
        {
            // GraphicConfiguration and DataDescriptor must be non-null; they are read without
            // checks.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;

            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, scanDescriptor.ShowPalette,
                new[] {PaletteType.Amplitude, PaletteType.RF});
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axisConfigurations);

            // The palette flag is used twice: once for the axis factory above and again as
            // ShowPaletteRuler here. The cast of GroupId to uint wraps negative values.
            var scan = new SScan(axisFactory, cursorFactory, zoomCommand)
            {
                ShowPaletteRuler = scanDescriptor.ShowPalette,
                UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                ShowVpaAxis = scanDescriptor.ShowVpaAxis,
                GroupId = (uint) scanDescriptor.DataDescriptor.GroupId
            };

            return scan;
        }
    }
}
