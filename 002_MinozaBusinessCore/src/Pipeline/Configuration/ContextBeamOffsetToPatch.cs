/*
 * Turns each context's beam secondary offset in a phased array group into a whole number of
 * scan-axis steps. The work is done once, in the constructor. Each offset is divided by the scan
 * axis resolution after the resolution has passed through a unit converter, and the result is
 * rounded. GetOffsets then hands back the results in the group's context order.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Extensions;
using UnitType = BaseUtil.Net.Unit.UnitType;
using UnitConverter = BaseUtil.Net.Unit.UnitConverter<double>;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    public class ContextBeamOffsetToPatch
    {
        private readonly IPhasedArrayConventionalContextGroup _grp;
        private readonly IReadOnlyDiscreteAxis _scanAxis;
        /// <summary>
        /// Holds one entry per context, in the same order as grp.Contexts; nothing changes it after
        /// construction.
        /// </summary>
        private readonly List<int> _offsets;

        public ContextBeamOffsetToPatch(IPhasedArrayConventionalContextGroup grp,
                                        IReadOnlyDiscreteAxis scanAxis)
        {
            _grp = grp;
            _scanAxis = scanAxis;
            _offsets = new List<Int32>();
            foreach (var context in _grp.Contexts)
            {
                // Converts from the scan axis unit to millimetres, so the resolution is turned
                // into millimetres.
                var axisConverter = new UnitConverter(UnitType.Millimeter, _scanAxis.Unit);
                _offsets.Add(
                    (ConvertContextBeamScanOffsetToPatchAxisUnit(context,
                                                                axisConverter)));
            }
        }

        /// <summary>
        /// Math.Round without a mode rounds halves to even. An offset of 4.2 over a resolution of
        /// 1.0 gives 4, but 2.5 steps gives 2 and 3.5 gives 4.
        /// </summary>
        private Int32 ConvertContextBeamScanOffsetToPatchAxisUnit(IContext ctx,
                                                                  IConverter<double, double>
                                                                     converterToMillimeter)
        {
            // MillimeterOffset / ScanAxis.Resolution (IS in Millimeter)
            var div = ctx.BeamPositioning.BeamSecondaryOffset /
                       converterToMillimeter.Convert(_scanAxis.Resolution);
            return (Int32)Math.Round((div));
        }

        public IEnumerable<int> GetOffsets()
        {
            // Returns the stored list itself, typed as a read-only sequence, not a copy.
            return _offsets;
        }

        
    }
}
