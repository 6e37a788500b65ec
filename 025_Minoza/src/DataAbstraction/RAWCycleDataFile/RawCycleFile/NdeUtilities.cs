/*
 * Static helpers, sharing no state, classify a Group as TFM or phased-array by its counts, read
 * the index cell from a position, and expand a scan cell into per-beam, per-gate offsets,
 * optionally wrapped to a non-negative range.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile
{
    internal static class NdeUtilities
    {
        internal static bool IsTfmGroup(Group group)
        {
            if (group == null)
                return false;
            return group.TfmPointCountPerColumn > 0;
        }

        internal static bool IsPaGroup(Group group)
        {
            if (group == null)
                return false;
            return group.AscanCount > 0;
        }

        internal static long GetIndexCell(Position position)
        {
            long index_cell = 0;
            // Only X_R_Y positions yield an index cell, taken from Index[1]; others give 0.
            if (position.Dimension == PositionDimension.X_R_Y)
                index_cell           = position.Index[1];
            return index_cell;
        }

        /// <summary>
        /// Entry i*gateCount+j holds beam i's offset, repeated for each gate j. Example: scanCell
        /// 5, beam offset -7, maxScanCell 10 gives -2, wrapped to 8.
        /// </summary>
        internal static void CalculateScanCellOffsets(long scanCell, long[] beamOffsets, long[] calculatedScanCellOffsets, int gateCount, long? maxScanCell)
        {
            int beamArrayLength = beamOffsets.Length;

            for (int i = 0; i < beamArrayLength; i++)
            {
                for (int j = 0; j < gateCount; j++)
                {
                    long offset = scanCell + beamOffsets[i];
                    if (maxScanCell != null)
                    {
                        offset = PositiveModulo(offset, Convert.ToInt64(maxScanCell));
                    }
                    calculatedScanCellOffsets[(i * gateCount) + j] = offset;
                }
            }
        }

        public static long PositiveModulo(long value, long modulus)
        {
            // C# % keeps the dividend's sign, so adding the modulus turns -2 mod 10 into 8.
            return ((value % modulus) + modulus) % modulus;
        }

        internal static bool ContainsOffsets(IReadOnlyList<long[]> beamScanOffsets)
        {
            // Only the first array's length is checked.
            return !(beamScanOffsets == null || beamScanOffsets.Count == 0 || (beamScanOffsets[0]?.Length ?? 0) == 0);
        }
    }
}
