/*
 * Builds a C-scan the same way as the other scan factories, with three differences. Its
 * display-axis factory also offers a position palette, and the scan receives the playback command
 * manager. The palette flag drives ShowPaletteRuler, and the descriptor's data source id becomes
 * the scan's DataSourceIndex.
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
    internal static class CScanFactory
    {
        public static CScan Create(Func<bool> showCursors, LayoutCScanDescriptor scanDescriptor,
            IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
        {
            // GraphicConfiguration and DataDescriptor are dereferenced without checks, so a
            // descriptor missing either fails with a NullReferenceException rather than an
            // argument error.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            var configuration = scanDescriptor.GraphicConfiguration;
            var axisConfigurations = configuration.AxesConfiguration;

            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(axisConfigurations,
                configuration.RotationAngle, zoomCommand, scanDescriptor.ShowPalette,
                new[] {PaletteType.Amplitude, PaletteType.Position, PaletteType.CouplingCheck, PaletteType.RF});
            var cursorFactory = CursorFactoryCreator.CreateCursorFactory(showCursors, axisConfigurations);

            // The cast of GroupId to uint wraps negative values in the default unchecked context.
            var scan = new CScan(axisFactory, cursorFactory, zoomCommand, playbackCommandManager)
            {
                ShowPaletteRuler = scanDescriptor.ShowPalette,
                DataSourceIndex = scanDescriptor.DataSourceId,
                UseCurrentGroup = scanDescriptor.DataDescriptor.UseCurrentGroup,
                IsMultiGroup = scanDescriptor.DataDescriptor.IsMultiGroup,
                GroupId = (uint)scanDescriptor.DataDescriptor.GroupId
            };

            return scan;
        }
    }
}
