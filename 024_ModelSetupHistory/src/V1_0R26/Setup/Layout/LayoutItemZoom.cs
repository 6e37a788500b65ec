/*
 * Plain data for zoom: show and enable flags, a start value and a ratio.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class LayoutItemZoom
  {
    public bool Show;
    public bool Enable;
    public double Start;
    public double Ratio;
  }
}
