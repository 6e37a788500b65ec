/*
 * Holds an axis zoom's visibility, enabled state, start value and ratio.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;
        public bool Enable;
        public double Start;
        public double Ratio;
    }
}
