/*
 * Builds the first and last patch-index positions that an emulated encoder walks through for a
 * data area: two-dimensional for a raster scan or one-dimensional for a one-line scan. The first
 * position is the origin and the last is each axis's maximum index. The last is then pushed
 * further along the scan axis by an overshoot read from the EncoderSimulator section of AppIni,
 * which is 20 when unset. CreateInflateCopy does that push by adding one value per dimension, and
 * GetIntScanAxis reads the scan-axis component back as an int.
 */
using Minoza.DataComponent;
using Minoza.DataLayerToolbox.Tools;
using System;

namespace Minoza.BusinessCore.Utils
{
    internal static class DataLayerPositionUtils
    {
        #region positions

        public static void CreateEmulationPatchPositionsForRasterScan(IDataArea dataArea,
                                                        out Position first,
                                                        out Position last)
        {
            int indexAxisCount = dataArea.IndexAxis.Count;
            CreateEmulationPatchPositionsForRasterScan(dataArea.ScanAxis.Count, indexAxisCount, out first, out last);
        }

        public static void CreateEmulationPatchPositionsForRasterScan(int scanAxisCount, int indexAxisCount,
                                                                      out Position first, out Position last)
        {
            first = new Position(0, 0, PositionUnitType.PatchIndex);
            int scanAxisMaxIndex = scanAxisCount - 1;
            int indexAxisMaxIndex = indexAxisCount - 1;

            last = new Position(scanAxisMaxIndex, indexAxisMaxIndex, PositionUnitType.PatchIndex);
            // Example: 100 scan and 5 index patches give first (0, 0) and last (99, 4), which
            // becomes (119, 4) with the default overshoot; only the scan axis is extended.
            long scanPosOvershoot = AppIni.GetLong("EncoderSimulator", "ScanPositionsOvershoot", 20);
            last = last.CreateInflateCopy(scanPosOvershoot, 0);
        }

        public static void CreateEmulationPatchPositionsForOneLineScan(IDataArea dataArea,
                                                               out Position first,
                                                               out Position last)
        {
            CreatePositionsFromOneLineScanLength(dataArea.ScanAxis.Count, out first, out last);
            long scanPosOvershoot = AppIni.GetLong("EncoderSimulator", "ScanPositionsOvershoot", 20);
            // One inflate value is passed, so the position must have one dimension or
            // CreateInflateCopy throws.
            last = last.CreateInflateCopy(scanPosOvershoot);
        }

        public static void CreateEmulationPatchPositionsForOneLineScan(int scanAxisCount, out Position first,
                                                                       out Position last)
        {
            CreatePositionsFromOneLineScanLength(scanAxisCount, out first, out last);
            long scanPosOvershoot = AppIni.GetLong("EncoderSimulator", "ScanPositionsOvershoot", 20);
            last = last.CreateInflateCopy(scanPosOvershoot);
        }
               
        public static void CreatePositionsFromOneLineScanLength(int scanAxisCount,
                                                                   out Position first, out Position last)
        {
            first = new Position(0, PositionUnitType.PatchIndex);
            int scanAxisMaxIndex = scanAxisCount - 1;
            last = new Position(scanAxisMaxIndex, PositionUnitType.PatchIndex);
        }

        private static void EnsureValid(this Position position)
        {
            if(position.IsValid == false)
            {
                throw new InvalidOperationException("Position is not valid");
            }
        }

        private static Position CreateInflateCopy(this Position source, params Int64[] inflateBy)
        {
            // One inflate value is needed per dimension of the source, and the unit is kept
            // unchanged.
            if (inflateBy.Length != source.Index.Count)
            {
                throw new InvalidOperationException("source should have the same dimension as inflateBy");
            }

            Int64[] index = new Int64[inflateBy.Length];
            for (int i = 0; i < inflateBy.Length; ++i)
            {
                index[i] = source.Index[i] + inflateBy[i];
            }

            return new Position(index, source.Unit);
        }

        public static int GetIntScanAxis(this Position position)
        {
            position.EnsureValid();
            // The scan-axis enum value is used as the dimension index, so the position needs at
            // least that many components plus one.
            if (position.Index.Count < (int)AxisTypes.ScanAxis + 1)
            {
                throw new InvalidOperationException(string.Format("Position should have at least {0}" +
                    " dimension.", (int)AxisTypes.ScanAxis + 1));
            }
            // Convert.ToInt32 throws OverflowException when the long component falls outside the
            // int range.
            return Convert.ToInt32(position.Index[(int)AxisTypes.ScanAxis]);
        }
        #endregion
    }
}
