/*
 * Builds a TFM scrolling scan, choosing the concrete class from the descriptor's scan type: a top
 * scan or a side scan. Both get the same axis factory, cursor factory, zoom command and descriptor
 * settings, and their palettes match the TFM end scan's three TFM palettes.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal static class TFMScrollingScanFactory
    {
        public static TotalFocusingMethodScrollingScan Create(Func<bool> showCursors,
            LayoutTotalFocusingMethodScrollingScanDescriptor scanDescriptor, IZoomCommand zoomCommand)
        {
            // Only the descriptor is checked; GraphicConfiguration must be non-null, and
            // DataDescriptor must be non-null whenever a case matches.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;

            // Both factories are built before the scan type is examined, so they are created even
            // when no scan results.
            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, scanDescriptor.ShowPalette,
                new[] {PaletteType.TFMAmplitude, PaletteType.TfmPhaseCoherence, PaletteType.TfmPciWhiteNoiseFiltering});
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axisConfigurations);

            // The variable starts as null and the switch has no default. Any scan type other than
            // TotalFocusingMethodTop or TotalFocusingMethodSide therefore makes this method return
            // null, and callers must handle that.
            TotalFocusingMethodScrollingScan scan = null;
            switch (scanDescriptor.Type)
            {
                case ScanType.TotalFocusingMethodTop:
                    scan = new TotalFocusingMethodTopScan(axisFactory, cursorFactory, zoomCommand)
                    {
                        GroupId = (uint) scanDescriptor.DataDescriptor.GroupId,
                        ShowPaletteRuler = scanDescriptor.ShowPalette,
                        UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                        IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup
                    };
                    break;

                case ScanType.TotalFocusingMethodSide:
                    scan = new TotalFocusingMethodSideScan(axisFactory, cursorFactory, zoomCommand)
                    {
                        GroupId = (uint) scanDescriptor.DataDescriptor.GroupId,
                        ShowPaletteRuler = scanDescriptor.ShowPalette,
                        UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                        IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup
                    };
                    break;
            }

            return scan;
        }
    }
}
