/*
 * Builds a TFM end scan. The axis factory offers TFMAmplitude, TfmPhaseCoherence and
 * TfmPciWhiteNoiseFiltering palettes, and cursors come from the descriptor's axes settings. The
 * scan also receives the playback command manager before the descriptor's flags are copied onto
 * it.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    internal static class TFMEndScanFactory
    {
        public static TotalFocusingMethodEndScan Create(Func<bool> showCursors,
            LayoutTotalFocusingMethodEndScanDescriptor scanDescriptor, IZoomCommand zoomCommand,
            IPlaybackCommandManager playbackCommandManager)
        {
            // GraphicConfiguration and DataDescriptor are read without checks, so both must be
            // set; playbackCommandManager and zoomCommand are passed through unchecked.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;

            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, scanDescriptor.ShowPalette,
                new[] {PaletteType.TFMAmplitude, PaletteType.TfmPhaseCoherence, PaletteType.TfmPciWhiteNoiseFiltering});
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axisConfigurations);

            // GroupId is cast to uint in the default unchecked context, so a negative id wraps;
            // for example, -1 becomes 4294967295.
            var scan = new TotalFocusingMethodEndScan(axisFactory, cursorFactory, zoomCommand, playbackCommandManager)
            {
                ShowPaletteRuler = scanDescriptor.ShowPalette,
                UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                GroupId = (uint) scanDescriptor.DataDescriptor.GroupId
            };

            return scan;
        }
    }
}
