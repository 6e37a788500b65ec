using System;
using System.Collections.Generic;

namespace Minoza.DataComponent
{
   /// <summary>
   /// Represent a position
   /// </summary>
   public interface IPosition : IEquatable<IPosition>, ICloneable<IPosition>
   {
      /// <summary>
      /// One entry per axis, up to Dimension.
      /// </summary>
      IReadOnlyList<long> Index { get; }  // Index or index on the axes in the collection. Zero based.
      PositionUnitType Unit { get; }  // Unit type for each axis in the collection.
      PositionDimension Dimension { get; }
      bool IsValid { get; }            // is a valid Position
      string ToString ();
   }
}
