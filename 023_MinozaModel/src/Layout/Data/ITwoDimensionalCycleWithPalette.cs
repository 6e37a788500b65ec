/*
 * Exposes palette lines directly in one integer-keyed map, with one X axis and one Y axis.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;

    public interface ITwoDimensionalCycleWithPalette
    {
        IReadOnlyDictionary<int, ITwoDimensionalLineWithPalette> Lines { get; }
        IAxis XAxis { get; }
        IAxis YAxis { get; }
    }
}
