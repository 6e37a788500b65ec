/*
 * Holds one axis as start, end, range and unit, where CreateStartEnd derives Range as end minus
 * start, so start 2 and end 10 give range 8.
 */
using System;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Layout.Data
{
  internal class Axis : IAxis
  {
    public double End { get; set; }

    public double Range { get; set; }

    public double Start { get; set; }

    public UnitType Unit { get; set; }

    public static Axis Empty;

    public static Axis CreateStartEnd(double start, double end, UnitType unit)
    {
      return new Axis
      {
        Start = start,
        End = end,
        Range = end - start,
        Unit = unit
      };
    }

    static Axis()
    {
      Empty = Axis.CreateStartEnd(0, 0, UnitType.Millimeter);
    }
  }
}
