/*
 * Zoom state for one axis: visibility, enabled flag, start and ratio.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
