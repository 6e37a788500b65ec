/*
 * Specializes the TFM scrolling scan for the top projection. The vertical axis is the plain index
 * axis for one-line scans and the volumetric index axis for any other inspection type.
 */
using System;
using Minoza.Model.Display;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class TotalFocusingMethodTopScan : TotalFocusingMethodScrollingScan
    {
        public TotalFocusingMethodTopScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand) :
            base(displayAxisFactory, cursorFactory, TotalFocusingMethodProjectionType.Top, zoomCommand)
        {
        }

        protected override AxisType GetVerticalAxisType()
        {
            // This reads the current scan configuration at call time, so it needs a configuration
            // whose inspection type is available.
            return CurrentScanConfiguration.Inspection.Type.Value == InspectionType.OneLineScan ? AxisType.Index : AxisType.VolumetricIndex;
        }
    }
}
