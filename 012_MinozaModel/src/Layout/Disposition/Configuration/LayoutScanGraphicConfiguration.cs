/*
 * Groups a scan graphic's rotation angle with its per-axis configurations, whose list starts empty
 * and is filled in place.
 */
using System.Collections.Generic;

namespace Minoza.Model.Layout.Disposition.Configuration
{
    class LayoutScanGraphicConfiguration
    {
        public double RotationAngle { get; set; }
        public IList<LayoutAxisConfiguration> AxesConfiguration { get; } = new List<LayoutAxisConfiguration>();
    }
}
