/*
 * Exposes integer-keyed collections of palette lines, together with one X axis and one Y axis.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;

    public interface IFormationCycle
    {
        IReadOnlyDictionary<int, ITwoDimensionalLineWithPaletteCollection> LineCollections { get; }
        IAxis XAxis { get; }
        IAxis YAxis { get; }
    }
}
