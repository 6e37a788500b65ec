/*
 * Wraps one integer-keyed map of palette lines, the value type of formation cycles.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;

    public interface ITwoDimensionalLineWithPaletteCollection
    {
        IReadOnlyDictionary<int, ITwoDimensionalLineWithPalette> Lines { get; }
    }
}
