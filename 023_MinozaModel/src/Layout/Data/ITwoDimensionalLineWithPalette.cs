/*
 * Describes one line by integer id, point count, absolute start and end coordinates, palette
 * indices and an amplitude lookup by index.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;

    public interface ITwoDimensionalLineWithPalette
    {
        int Id { get; }
        int PointCount { get; }
        float AbsoluteStartX { get; }
        float AbsoluteEndX { get; }
        float AbsoluteStartY { get; }
        float AbsoluteEndY { get; }

        IReadOnlyList<int> PaletteIndices { get; }

        float AmplitudeAt(int index);
    }
}
