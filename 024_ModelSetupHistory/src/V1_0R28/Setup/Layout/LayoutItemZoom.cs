/*
 * Plain zoom settings: Show and Enable flags, both false by default, plus Start and Ratio values
 * that start at zero.
 */
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show { get; set; } = false;

        public bool Enable { get; set; } = false;

        public double Start { get; set; }

        public double Ratio { get; set; }
    }
}
