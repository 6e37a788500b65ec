/*
 * Plain data for one axis grid: a cell count, start and end values, and interior and boundary line
 * styles.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup.Layout
{
  public class AxisGridDefinition
  {
    public uint CellQuantity;

    public double Start;

    public double End;

    public LineStyle LineStyle;

    public LineStyle BoundaryLineStyle;
  }
}
