/*
 * Plain data for a layout dimension: a proportion, minimum, maximum and real pixel sizes, and a
 * flag.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class LayoutItemDimension
  {
    public double LayoutProportion;

    public int MinimumPixels;

    public int MaximumPixels;

    public int RealSizePixels;

    public bool IsMultiLastNode;
  }
}
