/*
 * Shared helpers for the NDE file code: identifying group kind, taking the index cell of a
 * position, applying beam scan offsets with optional wrap-around, choosing HDF5 chunk shapes
 * within byte bounds, a modulo that stays non-negative, and the size of a type.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.RawCycleStream;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal static class NdeUtilities
    {
        /// <summary>
        /// Lower and upper bounds, in bytes, that GetChunkSize aims to keep one chunk within.
        /// </summary>
        public const long MinimumTotalChunkSize = 10240L;

        public const long MaximumTotalChunkSize = 1048576L;

        /// <summary>
        /// A null group is never TFM. The test is independent of IsPaGroup, which looks at
        /// AscanCount instead.
        /// </summary>
        internal static bool IsTfmGroup(this Group group)
        {
            if (group == null)
            {
                return false;
            }
            return group.TfmPointCountPerColumn > 0;
        }

        internal static bool IsPaGroup(this Group group)
        {
            if (group == null)
            {
                return false;
            }
            return group.AscanCount > 0;
        }

        /// <summary>
        /// One-dimension positions have no index axis and map to cell 0.
        /// </summary>
        internal static long GetIndexCell(Position position)
        {
            long result = 0L;
            if (position.Dimension == PositionDimension.TwoDimension)
            {
                result = position.Index[1];
            }
            return result;
        }

        /// <summary>
        /// Writes to slot i*gateCount+j, giving every gate of a beam the same value, so the output
        /// needs beamCount*gateCount slots. For example, scan 5, offset -7 and max 10 give
        /// PositiveModulo(-2, 10) = 8.
        /// </summary>
        internal static void CalculateScanCellOffsets(long scanCell, long[] beamOffsets, long[] calculatedScanCellOffsets, int gateCount, long? maxScanCell)
        {
            int beamCount = beamOffsets.Length;
            for (int i = 0; i < beamCount; i++)
            {
                for (int j = 0; j < gateCount; j++)
                {
                    long offsetScanCell = scanCell + beamOffsets[i];
                    if (maxScanCell.HasValue)
                    {
                        offsetScanCell = PositiveModulo(offsetScanCell, maxScanCell.Value);
                    }
                    calculatedScanCellOffsets[i * gateCount + j] = offsetScanCell;
                }
            }
        }

        /// <summary>
        /// Small rows are stacked along scan until a chunk reaches the minimum: index 100, depth 1
        /// and 2 bytes give 200-byte rows and ceil(51.2) = 52 scan rows, capped at the scan count.
        /// Large rows are cut to whole cycles: with 64 values of 16 bytes per cycle, 1024 cycles
        /// fit the maximum, giving 65536 index cells. Rows in between become one scan row each.
        /// </summary>
        internal static long[] GetChunkSize(int dataSize, int cycleDataCount, long[] scanDimensions)
        {
            bool hasThirdDimension = scanDimensions.Length > 2;
            long scanCount = scanDimensions[0];
            long indexCount = scanDimensions[1];
            long depthCount = (hasThirdDimension ? scanDimensions[2] : 1);
            long rowSize = indexCount * depthCount * dataSize;
            if (rowSize < MinimumTotalChunkSize)
            {
                long scanChunk = (long)Math.Ceiling(MinimumTotalChunkSize / (double)rowSize);
                scanChunk = Math.Min(scanChunk, scanCount);
                if (!hasThirdDimension)
                {
                    return new long[2] { scanChunk, indexCount };
                }
                return new long[3] { scanChunk, indexCount, depthCount };
            }
            if (rowSize > MaximumTotalChunkSize)
            {
                long cycleSize = cycleDataCount * depthCount * dataSize;
                long cyclesPerChunk = (long)Math.Ceiling(MaximumTotalChunkSize / (double)cycleSize);
                if (!hasThirdDimension)
                {
                    return new long[2] { 1L, cyclesPerChunk * cycleDataCount };
                }
                return new long[3] { 1L, cyclesPerChunk * cycleDataCount, depthCount };
            }
            if (!hasThirdDimension)
            {
                return new long[2] { 1L, indexCount };
            }
            return new long[3] { 1L, indexCount, depthCount };
        }

        /// <summary>
        /// Keeps the result in [0, modulus) for negative values too. For example, -3 with modulus 8
        /// gives (-3 + 8) % 8 = 5.
        /// </summary>
        public static long PositiveModulo(long value, long modulus)
        {
            return (value % modulus + modulus) % modulus;
        }

        /// <summary>
        /// True only when the first group has a non-empty offset array. Later groups are not
        /// inspected.
        /// </summary>
        internal static bool ContainsOffsets(IReadOnlyList<long[]> beamScanOffsets)
        {
            if (beamScanOffsets != null && beamScanOffsets.Count != 0)
            {
                return (beamScanOffsets[0]?.Length ?? 0) != 0;
            }
            return false;
        }

        /// <summary>
        /// A one-dimension patch has no index axis, so the scan count is used in its place.
        /// </summary>
        internal static long GetIndexAxisCount(Size patchSize, long scanCount)
        {
            if (patchSize.Dimension != PositionDimension.OneDimension)
            {
                return patchSize[1];
            }
            return scanCount;
        }

        /// <summary>
        /// Builds and invokes a dynamic method that emits the IL sizeof instruction for T, creating
        /// a new method on each call.
        /// </summary>
        internal static int GetTypeSize<T>()
        {
            int result;
            unsafe
            {
                System.Reflection.Emit.DynamicMethod dynamicMethod = new System.Reflection.Emit.DynamicMethod("SizeOfType", typeof(int), Type.EmptyTypes);
                System.Reflection.Emit.ILGenerator iLGenerator = dynamicMethod.GetILGenerator();
                iLGenerator.Emit(System.Reflection.Emit.OpCodes.Sizeof, typeof(T));
                iLGenerator.Emit(System.Reflection.Emit.OpCodes.Ret);
                result = (int)dynamicMethod.Invoke(null, null);
            }
            return result;
        }
    }
}
