/*
 * Axis start, range, end and unit, with a clone method.
 */
using BaseUtil.Net;

namespace Minoza.DataComponent
{
   public interface IAxis
   {
      float Start { get; }
      float Range { get; }
      float End { get; }

      BaseUtil.Net.Unit.UnitType Unit { get; }

      IAxis Clone ();
   }
}
