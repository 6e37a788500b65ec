/*
 * Converts between positions on the index axis and the per-context cells that tile it, using the
 * data area's index start and cell resolution. The axis is cut into zones of contextQuantity
 * cells. GetZoneIndex finds the zone holding a position after removing the probe offset, index
 * start and first-beam offset and adding half a cell, so positions round to the nearest cell.
 * Every public method first converts the data-area values and the offset into the caller's
 * position unit, so results come back in that unit. Another pair of methods wraps positions into a
 * minimum-to-maximum section and back, and CalculateTfmActualSection counts which section a
 * position is in.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore;

namespace Minoza.Model.Inspection
{
   internal class IndexPositionConverter
   {
      private readonly IDataArea _dataArea;

      public IndexPositionConverter(IDataArea dataArea)
      {
         _dataArea = dataArea;
      }

      /// <summary>
      /// Returns the playback index position based on context index
      /// </summary>
      public long ContextIndexToPlaybackIndexPosition(int contextIndex, int contextQuantity, double currentIndexPosition, UnitType currentIndexPositionUnit, double probeIndexOffset, UnitType indexOffsetUnit, double firstBeamToZeroIndexOffset)
      {
         // The position comes back in currentIndexPositionUnit, which is why that unit is passed
         // on as the position unit for the playback step.
         double indexPosition = ContextIndexToIndexPosition(contextIndex, contextQuantity, currentIndexPosition, currentIndexPositionUnit, probeIndexOffset, indexOffsetUnit, firstBeamToZeroIndexOffset);
         return IndexPositionToPlaybackIndexPosition(indexPosition, currentIndexPositionUnit, contextQuantity, probeIndexOffset, indexOffsetUnit, firstBeamToZeroIndexOffset);
      }

      /// <summary>
      /// Returns the playback index position to <paramref name="indexPosition"/>
      /// </summary>
      public long IndexPositionToPlaybackIndexPosition(double indexPosition, UnitType indexPositionUnit, int contextQuantity, double probeIndexOffset, UnitType indexOffsetUnit, double firstBeamToZeroIndexOffset)
      {
         double dataAreaIndexCellResolution = UnitUtils.Convert(_dataArea.IndexCellResolution.Value, _dataArea.IndexCellResolution.Unit, indexPositionUnit);
         double dataAreaIndexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, indexPositionUnit);
         probeIndexOffset = UnitUtils.Convert(probeIndexOffset, indexOffsetUnit, indexPositionUnit);

         // Used Floor because playback accepts steps of only 1 (there's no decimals)
         int zoneIndex = GetZoneIndex(indexPosition, contextQuantity, dataAreaIndexStart, probeIndexOffset, dataAreaIndexCellResolution, firstBeamToZeroIndexOffset);
         // Cast to long before multiplying so a large zone times contextQuantity cannot overflow
         // int. The result is always a whole multiple of contextQuantity, the first cell of the
         // zone. With resolution 1, start and offsets 0 and 4 contexts, position 5.2 gives zone
         // floor(5.7 / 4) = 1 and playback position 4.
         return (long)zoneIndex * contextQuantity;
      }

      /// <summary>
      /// Returns the <paramref name="indexPosition" /> to the index position close to the current one based on <paramref name="contextIndex"/>
      /// </summary>
      public double ContextIndexToIndexPosition(int contextIndex, int contextQuantity, double currentIndexPosition, UnitType currentIndexPositionUnit, double probeIndexOffset, UnitType indexOffsetUnit, double firstBeamToZeroIndexOffset)
      {
         double dataAreaIndexCellResolution = UnitUtils.Convert(_dataArea.IndexCellResolution.Value, _dataArea.IndexCellResolution.Unit, currentIndexPositionUnit);
         double dataAreaIndexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, currentIndexPositionUnit);
         probeIndexOffset = UnitUtils.Convert(probeIndexOffset, indexOffsetUnit, currentIndexPositionUnit);

         double contextIndexOccupationOnAxis = dataAreaIndexCellResolution * contextQuantity;
         int zoneIndex = GetZoneIndex(currentIndexPosition, contextQuantity, dataAreaIndexStart, probeIndexOffset, dataAreaIndexCellResolution, firstBeamToZeroIndexOffset);

         // The zone comes from currentIndexPosition and the cell from contextIndex, so the answer
         // stays in the caller's current zone. With the numbers above, contextIndex 2 at 5.2 gives
         // 2 * 1 + 1 * 4 = 6, plus the start and offsets.
         return probeIndexOffset + dataAreaIndexStart + firstBeamToZeroIndexOffset + (contextIndex * dataAreaIndexCellResolution) + (zoneIndex * contextIndexOccupationOnAxis);
      }

      /// <summary>
      /// Converts a scan index position into a context index.
      /// </summary>
      public int IndexPositionToContextIndex(double indexPosition, UnitType indexPositionUnit, int contextQuantity, double probeIndexOffset, UnitType probeIndexOffsetUnit, double firstBeamToZeroIndexOffset)
      {
         double dataAreaIndexCellResolution = UnitUtils.Convert(_dataArea.IndexCellResolution.Value, _dataArea.IndexCellResolution.Unit, indexPositionUnit);
         double dataAreaIndexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, indexPositionUnit);
         probeIndexOffset = UnitUtils.Convert(probeIndexOffset, probeIndexOffsetUnit, indexPositionUnit);

         // C# % keeps the sign of the dividend, so positions before the start give a negative
         // remainder. With 4 contexts, -1.2 gives (-1.2 + 0.5) % 4 = -0.7, floored to -1, while
         // 5.2 gives 5.7 % 4 = 1.7, floored to 1.
         double contextIndexPosition = Math.Floor(((indexPosition - probeIndexOffset - dataAreaIndexStart - firstBeamToZeroIndexOffset + dataAreaIndexCellResolution / 2) / dataAreaIndexCellResolution) % contextQuantity);
         if (contextIndexPosition < 0)
         {
            // Wraps a negative cell back into 0 to contextQuantity - 1, so -1 becomes 4 - 1 = 3.
            contextIndexPosition = contextQuantity - Math.Abs(contextIndexPosition);
         }

         return (int)contextIndexPosition;
      }

      public double IndexPositionToIndexSection(double indexPosition, double minimum, double max, double indexOffsetValue, UnitType indexPositionUnit, UnitType indexOffsetUnit)
      {
         double convertedIndexOffsetValue = UnitUtils.Convert(indexOffsetValue, indexOffsetUnit, indexPositionUnit);
         double indexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, indexPositionUnit);
         // Position relative to the index start and offset; the span max - minimum is the length
         // of one section.
         double relativePosition = indexPosition - convertedIndexOffsetValue - indexStart;

         if (!(relativePosition >= 0))
         {
            // Negative remainders are shifted up by one span. With minimum 10 and max 30, relative
            // -5 gives -5 + 20 + 10 = 25.
            return relativePosition % (max - minimum) + (max - minimum) + minimum;
         }

         // Example: relative 45 gives 45 % 20 + 10 = 15.
         return relativePosition % (max - minimum) + minimum;
      }

      public double IndexSectionToIndexPosition(double indexSection, int actualSection, double minimum, double maximum, double indexOffsetValue, UnitType indexPositionUnit, UnitType indexOffsetUnit)
      {
         double convertedIndexOffsetValue = UnitUtils.Convert(indexOffsetValue, indexOffsetUnit, indexPositionUnit);
         double indexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, indexPositionUnit);
         double section = actualSection * (maximum - minimum);

         // Inverse of IndexPositionToIndexSection. Section 2 with span 20 and indexSection 15 at
         // minimum 10 gives 40 + 5 = 45, plus start and offset, which is the position that maps
         // back to 15.
         return section + indexStart + (indexSection - minimum) + convertedIndexOffsetValue;
      }

      private static int GetZoneIndex(double indexPosition, int contextQuantity, double dataAreaIndexStart, double probeIndexOffset, double indexCellResolution, double firstBeamToZeroIndexOffset)
      {
         double contextIndexOccupationOnAxis = indexCellResolution * contextQuantity;
         // Half a cell is added before dividing, so a position within half a cell below a zone
         // boundary counts in the next zone. This matches the nearest-cell rounding of
         // IndexPositionToContextIndex.
         return (int)Math.Floor(((indexPosition - probeIndexOffset - dataAreaIndexStart - firstBeamToZeroIndexOffset + indexCellResolution / 2) / contextIndexOccupationOnAxis));
      }

      /// <summary>
      /// Converts the index position, useful data end and offset to catch the actual section
      /// </summary>
      public int CalculateTfmActualSection(double indexPositionValue, double minimum, double maximum, double indexOffsetValue, int contextsCount, UnitType indexPositionUnit, UnitType indexOffsetUnit)
      {
         double indexOffset = UnitUtils.Convert(indexOffsetValue, indexOffsetUnit, indexPositionUnit);
         double indexStart = UnitUtils.Convert(_dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, indexPositionUnit);

         double convertedIndexPosition = indexPositionValue - indexOffset - indexStart;
         // Width of one step between contexts across a section: minimum 0, maximum 20 and 5
         // contexts give 20 / 4 = 5.
         double increasingValue = (maximum - minimum) / (contextsCount - 1);

         double division = convertedIndexPosition / increasingValue;
         // Non-positive ratios go through CeilToResolution and positive ones through
         // FloorToResolution, both at resolution 1. With the step above, a relative position of 47
         // gives 47 / 5 = 9.4 before this rounding.
         double roundedDivision = division <= 0 ? Rounding.CeilToResolution(division, 1) : Rounding.FloorToResolution(division, 1);

         // The rounded step count, divided by the contextsCount - 1 steps per section and floored,
         // gives the section number.
         return (int)Math.Floor(roundedDivision / (contextsCount - 1));
      }
   }
}
