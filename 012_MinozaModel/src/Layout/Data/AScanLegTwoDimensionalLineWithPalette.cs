/*
 * Presents a contiguous range of an A-scan line's points as a line of its own without copying
 * them: amplitudes and palette indices are read from the whole line at the leg's first point index
 * plus the local index. Update must run before any read, because it sets that offset and the
 * count. It also takes the start and end coordinates from the business A-scan, with X from the
 * angle-corrected surface and Y from the caller's accessor. The palette view reads the leg's
 * fields at each access, so it follows every later Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// One volumetric leg of an A-scan line: a range of its points, read through the line of the
    /// whole A-scan.
    /// </summary>
    internal sealed class AScanLegTwoDimensionalLineWithPalette : ITwoDimensionalLineWithPalette
    {
        private readonly ITwoDimensionalLineWithPalette _aScanLine;
        private readonly LegPaletteIndices _paletteIndices;
        /// <summary>
        /// Offset of the leg's first point in the whole A-scan line; it stays zero until the first
        /// Update.
        /// </summary>
        private int _firstPointIndex;

        /// <summary>
        /// The leg index.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Zero for a no-data A-scan, whatever count Update was given.
        /// </summary>
        public int PointCount { get; private set; }

        public float AbsoluteStartX { get; private set; }

        public float AbsoluteEndX { get; private set; }

        public float AbsoluteStartY { get; private set; }

        public float AbsoluteEndY { get; private set; }

        /// <summary>
        /// A live view rather than a copy: its entries shift whenever Update moves the offset.
        /// </summary>
        public IReadOnlyList<int> PaletteIndices => _paletteIndices;

        public AScanLegTwoDimensionalLineWithPalette(int legIndex, ITwoDimensionalLineWithPalette aScanLine)
        {
            Id = legIndex;
            _aScanLine = aScanLine;
            _paletteIndices = new LegPaletteIndices(this);
        }

        public float AmplitudeAt(int index)
        {
            // The index is local to the leg: with a first point index of 120, index 5 reads point
            // 125 of the whole line.
            return _aScanLine.AmplitudeAt(_firstPointIndex + index);
        }

        /// <summary>
        /// Takes the leg's points from the A-scan; a no-data A-scan gives an empty leg at the origin.
        /// </summary>
        public void Update(IAScan businessAScan, Func<Positions, float> yFromPositionsAccessor, int firstPointIndex, int pointCount)
        {
            _firstPointIndex = firstPointIndex;
            // PointCount is set before the branch, so the coordinates below use the count that
            // already accounts for no-data.
            PointCount = businessAScan.IsNoData ? 0 : pointCount;

            if (PointCount > 0)
            {
                Positions firstPosition = businessAScan.PositionAt(firstPointIndex);
                AbsoluteStartX = firstPosition.AngleCorrectedSurface;
                AbsoluteStartY = yFromPositionsAccessor(firstPosition);

                // The last point is firstPointIndex + PointCount - 1: a leg starting at 120 with
                // 40 points ends at 159.
                Positions lastPosition = businessAScan.PositionAt(firstPointIndex + PointCount - 1);
                AbsoluteEndX = lastPosition.AngleCorrectedSurface;
                AbsoluteEndY = yFromPositionsAccessor(lastPosition);
            }
            else
            {
                AbsoluteStartX = 0;
                AbsoluteStartY = 0;
                AbsoluteEndX = 0;
                AbsoluteEndY = 0;
            }
        }

        /// <summary>
        /// The palette indices of the whole A-scan, from the leg's first point.
        /// </summary>
        private sealed class LegPaletteIndices : IReadOnlyList<int>
        {
            private readonly AScanLegTwoDimensionalLineWithPalette _leg;

            public LegPaletteIndices(AScanLegTwoDimensionalLineWithPalette leg)
            {
                _leg = leg;
            }

            /// <summary>
            /// Uses the same offset as AmplitudeAt, so an amplitude and its palette index always
            /// describe the same point.
            /// </summary>
            public int this[int index] => _leg._aScanLine.PaletteIndices[_leg._firstPointIndex + index];

            public int Count => _leg.PointCount;

            public IEnumerator<int> GetEnumerator()
            {
                // Stops at the leg's count, not the whole line's, and reads Count again on each
                // step.
                for (int index = 0; index < Count; index++)
                {
                    yield return this[index];
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
