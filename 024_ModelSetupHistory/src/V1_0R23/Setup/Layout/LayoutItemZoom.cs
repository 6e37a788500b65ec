/*
 * Holds an axis zoom: show and enable flags, a start value and a ratio.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout
{
    public class LayoutItemZoom
    {
        public bool Show;

        public bool Enable;

        public double Start;

        public double Ratio;
    }
}
