/*
 * Extends a palette line with a read-only list of status flag sets.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;

    public interface ITwoDimensionalLineWithPaletteAndStatus : ITwoDimensionalLineWithPalette
    {
        IReadOnlyList<IDataStatus> DataStatuses { get; }
    }
}
