/*
 * Validates the descriptor and both dimensions, then builds a display-axis factory from the
 * descriptor's axes settings and rotation angle. It hands the dimensions, display toggles, zoom
 * command and sequences helper to the new ScanPlan.
 */
using System;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Disposition.Configuration;
using Minoza.Model.Layout.Disposition.Descriptors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Factories
{
    /// <summary>
    /// Builds a plan view; it has no cursors and only the TFM-aim palette.
    /// </summary>
    internal static class ScanPlanFactory
    {
        public static ScanPlan Create(LayoutScanPlanDescriptor scanDescriptor, IDimension height,
            IDimension width, IZoomCommand zoomCommand, ApplicationSequencesHelper applicationSequencesHelper)
        {
            // zoomCommand and applicationSequencesHelper are passed on without checks here.
            if (scanDescriptor == null)
                throw new ArgumentNullException("scanDescriptor");

            if (height == null)
                throw new ArgumentNullException("height");

            if (width == null)
                throw new ArgumentNullException("width");

            var configuration = scanDescriptor.GraphicConfiguration;

            // DisplayFormationsVisualizations fills the palette-display argument and is also
            // handed to the scan, so one flag governs both the palette display setting and the
            // formation visualizations.
            var axisFactory = DisplayAxisFactoryCreator.CreateDisplayAxisFactory(configuration.AxesConfiguration,
                configuration.RotationAngle, zoomCommand, scanDescriptor.DisplayFormationsVisualizations,
                new[] {PaletteType.TFMAim});

            var scan = new ScanPlan(height, width, scanDescriptor.DisplayProbesAndWedges, scanDescriptor
                .DisplayTimeOfFlightDiffractionVisualization, scanDescriptor.DisplayFormationsVisualizations,
                axisFactory, zoomCommand, applicationSequencesHelper);

            return scan;
        }
    }
}
