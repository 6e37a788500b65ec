/*
 * Wraps one A-scan formation line in a one-entry dictionary keyed by that line's own Id, so code
 * that handles several lines treats a single context the same way. UpdateSource hands the new
 * formation to the same line object, so the dictionary never needs rebuilding.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Presents the A-scan of one context as a single line, from its first to its last point.
    /// </summary>
    internal sealed class TwoDimensionalLineWithPaletteCollectionSingleLine : IUpdatableTwoDimensionalLineWithPaletteCollection
    {
        private readonly AScanFormationTwoDimensionalLineWithPalette _line;

        public IReadOnlyDictionary<int, ITwoDimensionalLineWithPalette> Lines { get; }

        public TwoDimensionalLineWithPaletteCollectionSingleLine(uint contextId, float percentageMode, IAScanFormation aScanFormation, float amplitudePaletteStart, float amplitudePaletteEnd)
        {
            _line = new AScanFormationTwoDimensionalLineWithPalette(contextId, aScanFormation, percentageMode, amplitudePaletteStart, amplitudePaletteEnd);
            // The key comes from the line itself, so Lines and the line's Id always agree.
            Lines = new Dictionary<int, ITwoDimensionalLineWithPalette> { { _line.Id, _line } };
        }

        public void UpdateSource(IAScanFormation aScanFormation)
        {
            _line.UpdateSource(aScanFormation);
        }
    }
}
