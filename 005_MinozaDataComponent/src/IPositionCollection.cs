/*
 * Read-only collection of positions with one dimension and a membership test.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent
{
   public interface IPositionCollection : IReadOnlyCollection<Position>
   {
      PositionDimension Dimension { get; }

      bool Contains ( Position position );
   }
}
