/*
 * Builds an envelope scan that has no cursors and no palettes. The axis factory gets an empty
 * palette list with palette display off, and the scan always follows the current group.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal static class EnvelopeScanFactory
    {
        public static EnvelopeScan Create(LayoutEnvelopeScanDescriptor scanDescriptor)
        {
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;
            // One zoom command instance is created here and passed to both the axis factory and
            // the scan, in place of a caller-supplied one.
            var zoomCommand = new NullZoomCommand();
            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, false, new PaletteType[0]);

            var scan = new EnvelopeScan(axisFactory, zoomCommand)
            {
                UseCurrentGroup = true,
                AreReferenceAmplitudeIndicatorsVisible = { Value = scanDescriptor.ShowReferenceAmplitudeIndicators },
                ArePositionIndicatorsVisible = { Value = scanDescriptor.ShowPositionIndicators },
            };

            return scan;
        }
    }
}
