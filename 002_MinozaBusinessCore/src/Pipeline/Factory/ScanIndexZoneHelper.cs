/*
 * Converts a zone given in millimetres into discrete start and end positions on the scan and index
 * axes of a data area. Calculate builds both axes from the data area, converts the zone bounds,
 * and packs the results into a ScanIndexZone. The axes and the intermediate positions live in
 * static fields that every Calculate call rewrites before reading them. A zone whose start is at
 * zero is measured from the data area's own start instead.
 */
using System;
using BaseUtil.Net.Data;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    /// <summary>
    /// Helper class to calculate the discrete Scan and Index positions given from a <see cref="IDataArea"/> and a <see cref="ScanIndexZoneParameters"/> with position
    /// in mm.
    /// It's the responsibility of the caller to call the right method, since it won't check that the requested conversion make sense.
    /// </summary>
    internal static class ScanIndexZoneHelper
    {
        /// <summary>
        /// Static state is shared by all callers; it is only meaningful between InitializeAxis and
        /// the read in Calculate.
        /// </summary>
        private static DiscreteAxis _indexAxis;
        private static DiscreteAxis _scanAxis;
        private static Tuple<int, int> _discreteIndexPosition;
        private static Tuple<int, int> _discreteScanPosition;

        public static ScanIndexZone Calculate(IDataArea dataArea, ScanIndexZoneParameters zonePositions)
        {
            // An empty zone returns a default ScanIndexZone without building axes or reading the
            // data area.
            if (zonePositions.IsEmpty())
            {
                return new ScanIndexZone();
            }
            // The axes must exist before ComputeDiscreteZonePositions runs, because the conversion
            // methods read _indexAxis and _scanAxis.
            InitializeAxis(dataArea);
            ComputeDiscreteZonePositions(dataArea, zonePositions);
            // Constructor argument order is scan start, scan end, index start, index end.
            return new ScanIndexZone(_discreteScanPosition.Item1, _discreteScanPosition.Item2, _discreteIndexPosition.Item1, _discreteIndexPosition.Item2);
        }

        private static void ComputeDiscreteZonePositions(IDataArea dataArea, ScanIndexZoneParameters zonePositions)
        {
            // When the start is at zero, both start bounds are replaced by the data area's
            // IndexStart and ScanStart, while the end bounds still come from the parameters.
            if (zonePositions.IsStartPositionAtZero())
            {
                SetZoneWithDataAreaStart(dataArea, zonePositions);
            }
            else
            {
                SetZone(zonePositions);
            }
        }

        private static void SetZone(ScanIndexZoneParameters zonePositions)
        {
            _discreteIndexPosition = CalculateDiscreteIndexPosition(zonePositions.IndexStart, zonePositions.IndexEnd);
            _discreteScanPosition = CalculateDiscreteScanPosition(zonePositions.ScanStart, zonePositions.ScanEnd);
        }

        private static void SetZoneWithDataAreaStart(IDataArea dataArea, ScanIndexZoneParameters zonePositions)
        {
            _discreteIndexPosition = CalculateDiscreteIndexPosition(dataArea.IndexStart.Value, zonePositions.IndexEnd);
            _discreteScanPosition = CalculateDiscreteScanPosition(dataArea.ScanStart.Value, zonePositions.ScanEnd);
        }

        private static void InitializeAxis(IDataArea dataArea)
        {
            // Each axis gets the area's start, its span (end minus start) and its resolution; an
            // index range of 10 to 50 passes a span of 40.
            _indexAxis = new DiscreteAxis(dataArea.IndexStart.Value, dataArea.IndexEnd.Value - dataArea.IndexStart.Value, dataArea.IndexCellResolution.Value);
            // The scan axis uses ScanResolution, while the index axis uses IndexCellResolution.
            _scanAxis = new DiscreteAxis(dataArea.ScanStart.Value, dataArea.ScanEnd.Value - dataArea.ScanStart.Value, dataArea.ScanResolution.Value);
        }

        private static Tuple<int, int> CalculateDiscreteIndexPosition(double indexStart, double indexEnd)
        {
            // A reversed range yields (0, 0) instead of converting either bound.
            if (!IsUpdateNeeded(indexStart, indexEnd))
            {
                return new Tuple<int, int>(0, 0);
            }

            var indexStartPosition = _indexAxis.ToInt(indexStart);
            var indexEndPosition = _indexAxis.ToInt(indexEnd);
            return new Tuple<int, int>(indexStartPosition, indexEndPosition);
        }

        private static Tuple<int, int> CalculateDiscreteScanPosition(double scanStart, double scanEnd)
        {
            if (!IsUpdateNeeded(scanStart, scanEnd))
            {
                return new Tuple<int, int>(0, 0);
            }

            var scanStartPosition = _scanAxis.ToInt(scanStart);
            var scanEndPosition = _scanAxis.ToInt(scanEnd);
            return new Tuple<int, int>(scanStartPosition, scanEndPosition);
        }

        private static bool IsUpdateNeeded(double start, double end)
        {
            // Equal bounds still count: start 5 and end 5 gives true, while start 8 and end 3
            // gives false.
            return end >= start;
        }
    }
}
