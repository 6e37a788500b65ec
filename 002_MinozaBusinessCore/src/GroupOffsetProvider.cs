/*
 * Converts millimetre positions on a group's scan or index axis into integer indices of that
 * group's data area. The scan and index methods find the group by ID and convert through a
 * converter that the injected factory builds for that axis and data area. The TFM raster variant
 * instead counts raster steps, derived from the group's computation-zone offsets and context
 * count.
 */
using Minoza.Model.Inspection;
using System;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore
{
    public class GroupOffsetProvider
    {
        private readonly IContextGroupList _contextGroups;
        private readonly Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> _getPatchPositionToDistanceConverter;

        public GroupOffsetProvider(IContextGroupList contextGroups, Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> patchPositionToDistanceConverter)
        {
            _contextGroups = contextGroups;
            _getPatchPositionToDistanceConverter = patchPositionToDistanceConverter;
        }

        protected GroupOffsetProvider()
        {
        }

        public virtual int GetIndexOnFileScanAxis(UInt32 groupId, Double scanPosition)
        {
            // First throws InvalidOperationException when no group has this ID.
            return _getPatchPositionToDistanceConverter(EncoderAxis.Scan, UnitType.Millimeter, _contextGroups.First(g => g.ID == groupId).DataArea)
                                .ToInt(scanPosition);
        }

        public virtual int GetIndexOnFileIndexAxis(UInt32 groupId, Double indexPosition)
        {
            IDataArea groupDataArea = _contextGroups.First(g => g.ID == groupId).DataArea;
            return _getPatchPositionToDistanceConverter(EncoderAxis.Index, UnitType.Millimeter, groupDataArea)
                                .ToInt(indexPosition);
        }

        public virtual int GetIndexSectionTfmRasterOnFileIndexAxis(UInt32 groupId, Double indexPosition)
        {
            var groupTfm = _contextGroups.First(g => g.ID == groupId) as FullMatrixCapture.ITotalFocusingMethodContextGroup;
            IDataArea groupDataArea = groupTfm.DataArea;
            
            const int decimals = 7;
            // Both offsets are converted into the unit of the data area's IndexStart, so the step
            // below and the position difference use the same unit.
            var timeOffsetMax = groupTfm.ComputationZone.IndexOffsetMaximum.Value.Convert(groupTfm.ComputationZone.IndexOffsetMaximum.Unit, groupDataArea.IndexStart.Unit);
            var timeOffsetMin = groupTfm.ComputationZone.IndexOffsetMinimum.Value.Convert(groupTfm.ComputationZone.IndexOffsetMinimum.Unit, groupDataArea.IndexStart.Unit);
            // For example, offsets 0 to 10 with 5 contexts give a step of 2.5.
            double RasterTimeStep = ((timeOffsetMax - timeOffsetMin) / (groupTfm.ContextsCount - 1));
            double q = (indexPosition - groupDataArea.IndexStart.Value);
            double p = q / RasterTimeStep;
            // p counts steps from IndexStart, floored when positive and ceiled when negative.
            // Rounding to 7 decimals keeps a ratio like 0.99999999 from flooring one too low. With
            // start 0, step 2.5 and position 6: p = 2.4 becomes 2, 2 / 4 = 0.5, times 5 = 2.5,
            // floored to 2.
            return (int)Math.Floor(Math.Round((p > 0 ? p.FloorToResolution(1) : p.CeilToResolution(1)) / (groupTfm.ContextsCount - 1), decimals) * groupTfm.ContextsCount);
        }
    }
}
