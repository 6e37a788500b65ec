/*
 * Builds a B-scan from its layout descriptor, rejecting a null descriptor first. The axes listed
 * in the descriptor's graphic configuration feed two helpers: an axis factory, which also gets the
 * rotation angle, and a cursor factory. Both factories and the same zoom command are passed to the
 * new BScan. The descriptor's group and palette settings are then copied onto the scan.
 */
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;

namespace Minoza.Model.Layout.Factories
{
    internal static class BScanFactory
    {
        public static BScan Create(Func<bool> showCursors, LayoutBScanDescriptor scanDescriptor, IZoomCommand zoomCommand)
        {
            if (scanDescriptor == null)
            {
                throw new ArgumentNullException("scanDescriptor");
            }
            
            var scanConfiguration = scanDescriptor.GraphicConfiguration;
            var axesConfigurations = scanConfiguration.AxesConfiguration;
            // The Amplitude, RF and CouplingCheck palette types are registered only when
            // ShowPalette is true. Otherwise the factory has no palette configurations, and asking
            // it for any palette axis throws.
            var displayAxisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axesConfigurations, 
                                                                                        scanConfiguration.RotationAngle, 
                                                                                        zoomCommand, 
                                                                                        scanDescriptor.ShowPalette, 
                                                                                        PaletteType.Amplitude, PaletteType.RF, PaletteType.CouplingCheck);
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axesConfigurations);

            // ShowPaletteRuler takes the same ShowPalette flag that decided whether palettes were
            // registered, so the ruler and the palette configurations stay in step.
            var bScan = new BScan(displayAxisFactory, cursorFactory, zoomCommand)
                        {
                            UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                            IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                            ShowPaletteRuler = scanDescriptor.ShowPalette,
                            GroupId = (uint)scanDescriptor.DataDescriptor.GroupId,
                        };

            return bScan;
        }
    }
}
