/*
 * Builds a TFM A-scan the same way BScanFactory builds a B-scan. It rejects a null descriptor,
 * then builds an axis factory and a cursor factory from the descriptor's axis configurations.
 * Group settings are copied onto the new scan, along with the reference amplitude indicator
 * visibility.
 */
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;

namespace Minoza.Model.Layout.Factories
{
    internal static class TFMAscanFactory
    {
        public static TFMAscan Create(Func<bool> showCursors, LayoutTotalFocusingMethodAScanDescriptor scanDescriptor, IZoomCommand zoomCommand)
        {
            if (scanDescriptor == null)
            {
                throw new ArgumentNullException("scanDescriptor");
            }

            var scanConfiguration = scanDescriptor.GraphicConfiguration;
            var axesConfigurations = scanConfiguration.AxesConfiguration;
            // Palettes are switched off and no palette types are passed, so this scan's axis
            // factory can only build data axes, and any palette create call throws.
            var displayAxisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axesConfigurations, scanConfiguration.RotationAngle, zoomCommand, false);
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axesConfigurations);

            var tfmAScan = new TFMAscan(displayAxisFactory, cursorFactory, zoomCommand)
            {
                UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                GroupId = (uint)scanDescriptor.DataDescriptor.GroupId,
                AreReferenceAmplitudeIndicatorsVisible = { Value = scanDescriptor.ShowReferenceAmplitudeIndicators}
            };

            return tfmAScan;
        }
    }
}
