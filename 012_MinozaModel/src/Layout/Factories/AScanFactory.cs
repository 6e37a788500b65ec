/*
 * Builds an A-scan from its layout descriptor. The descriptor's axes settings and rotation angle
 * feed a display-axis factory offering amplitude, coupling-check and RF palettes, and the same
 * axes settings feed a cursor factory bound to the showCursors delegate. The scan is then created
 * with both factories and the zoom command, and the descriptor's flags are copied onto it.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal static class AScanFactory
    {
        public static AScan Create(Func<bool> showCursors, LayoutAScanDescriptor scanDescriptor,
            IZoomCommand zoomCommand)
        {
            // Only the descriptor itself is checked; its GraphicConfiguration and DataDescriptor
            // are read without checks, so both must be set.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;

            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, scanDescriptor.ShowPalette,
                new[] {PaletteType.Amplitude, PaletteType.CouplingCheck, PaletteType.RF});
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axisConfigurations);
            // The three indicator flags use nested initializers that set Value on property objects
            // the AScan already holds. The cast to uint is unchecked by default, so a group id of
            // -1 would become 4294967295.
            var scan = new AScan(scanDescriptor.Projected, axisFactory, cursorFactory, zoomCommand)
            {
                AllowEnvelope = scanDescriptor.AllowEnvelope,
                UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                ShowCurrentContext = scanDescriptor.ShowCurrentContext,
                IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                ShowPalette = scanDescriptor.ShowPalette,
                AmplitudeAxisRange = scanDescriptor.AmplitudeAxisRange,
                ShowGainReferenceOverlay = scanDescriptor.ShowGainReferenceOverlay,
                GroupId = (uint)scanDescriptor.DataDescriptor.GroupId,
                AreReferenceAmplitudeIndicatorsVisible = { Value = scanDescriptor.ShowReferenceAmplitudeIndicators }, 
                ArePositionIndicatorsVisible = { Value = scanDescriptor.ShowPositionIndicators },
                IsTimeCorrectedGainCurveVisible = { Value = scanDescriptor.ShowTimeCorrectedGainCurve },
            };

            return scan;
        }
    }
}
