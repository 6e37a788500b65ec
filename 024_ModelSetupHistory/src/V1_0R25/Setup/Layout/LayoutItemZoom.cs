/*
 * Holds the zoom display flag, enable flag, start position and ratio for one axis.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;

        public bool Enable;

        public double Start;

        public double Ratio;
    }
}
