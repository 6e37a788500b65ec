/*
 * Plain data: whether a grid is shown, and its color.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class LayoutItemGrid
  {
    public bool ShowGrid;

    public BaseUtil.Net.Value.Presentation.Color Color;
  }
}
