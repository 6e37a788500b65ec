/*
 * Exposes status-carrying lines as an ordered list rather than an integer-keyed map, alongside X
 * and Y axes and two window axes.
 */
namespace Minoza.Model.Layout.Data
{
    using BaseUtil.Net.Data;
    using System.Collections.Generic;

    public interface ITwoDimensionalCycleWithPaletteAndStatus
    {
        IReadOnlyList<ITwoDimensionalLineWithPaletteAndStatus> Lines { get; }
        IAxis XAxis { get; }
        IAxis YAxis { get; }
        IReadOnlyAxis WindowXAxis { get; }
        IReadOnlyAxis WindowYAxis { get; }
    }
}
