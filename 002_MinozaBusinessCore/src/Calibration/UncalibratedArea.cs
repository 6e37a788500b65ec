/*
 * Tracks which parts of a total focusing method computation zone still lack calibration, as a list
 * of axis-aligned rectangles in index (left, right) and depth (bottom, top) coordinates, with top
 * holding the larger depth. The list starts as the whole zone. Each calibrated box gate is carved
 * out of every rectangle, Clear resets the list to the whole zone, and the setup methods copy
 * rectangles to and from a serializable form. Edits other than FlipHorizontally raise Changed.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.Geometry;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Calibration
{
    /// <inheritdoc  />
    public class UncalibratedArea : IEditableUncalibratedArea
    {
        /// <summary>
        /// Rectangles returns this same list, and it is cleared and refilled in place rather than
        /// reassigned, so that view stays current.
        /// </summary>
        private readonly List<Rectangle> _uncalibratedRectangles = new List<Rectangle>();
        private readonly FullMatrixCapture.ITotalFocusingMethodComputationZone _zone;

        /// <inheritdoc />
        public event Action Changed;

        /// <inheritdoc />
        public IReadOnlyList<IReadonlyRectangle> Rectangles => _uncalibratedRectangles;

        #region Creation / Copy / Paste

        /// <summary>
        /// Create a new UncalibratedArea, linked to the given TotalFocusingMethodComputationZone. 
        /// </summary>
        /// <param name="zone">Zone to link. Mustn't be null.</param>
        public UncalibratedArea(FullMatrixCapture.ITotalFocusingMethodComputationZone zone)
        {
            if (zone == null)
            {
                throw new ArgumentNullException(nameof(zone));
            }

            _zone = zone;
            // The whole zone starts out uncalibrated.
            AddZoneArea();
        }

        /// <inheritdoc cref="IEditableUncalibratedArea.AddCalibratedZone" />
        public void AddCalibratedZone(IBoxGate gate)
        {
            // Pieces are collected in a separate list because the source list cannot be modified
            // while it is being enumerated.
            var newUncalibratedRectangles = new List<Rectangle>();
            foreach (Rectangle uncalibratedRectangle in _uncalibratedRectangles)
            {
                Subtract(gate, uncalibratedRectangle, newUncalibratedRectangles);
            }
            _uncalibratedRectangles.Clear();
            _uncalibratedRectangles.AddRange(newUncalibratedRectangles);

            RaiseChanged();
        }

        /// <inheritdoc cref="IEditableUncalibratedArea.Clear" />
        public void Clear()
        {
            _uncalibratedRectangles.Clear();
            AddZoneArea();
            RaiseChanged();
        }

        /// <inheritdoc />
        public UncalibratedAreaSetup ExtractSetup()
        {
            var areaSetup = new UncalibratedAreaSetup();

            foreach (Rectangle uncalibratedArea in _uncalibratedRectangles)
            {
                RectangleSetup rectangleSetup = ExtractRectangleSetup(uncalibratedArea);
                areaSetup.Rectangles.Add(rectangleSetup);
            }

            return areaSetup;
        }

        /// <inheritdoc />
        public void ApplySetup(UncalibratedAreaSetup setup)
        {
            _uncalibratedRectangles.Clear();

            // A null setup or rectangle list leaves the area empty rather than resetting it to the
            // zone, and null entries are skipped.
            if (setup?.Rectangles != null)
            {
                foreach (RectangleSetup areaSetup in setup.Rectangles)
                {
                    if (areaSetup != null)
                    {
                        Rectangle rectangle = GetRectangle(areaSetup);
                        _uncalibratedRectangles.Add(rectangle);
                    }
                }
            }

            RaiseChanged();
        }

        /// <summary>
        /// Mirrors the area about index zero; Left and Right are negated and swapped so Left stays
        /// the smaller value, e.g. 2 to 5 becomes -5 to -2. Changed is not raised.
        /// </summary>
        public void FlipHorizontally()
        {
            var uncalibratedRectangles = new List<Rectangle>();
            foreach (Rectangle uncalibratedRectangle in _uncalibratedRectangles)
            {
                var newRectangle = new Rectangle(-uncalibratedRectangle.Right, uncalibratedRectangle.Top, -uncalibratedRectangle.Left, uncalibratedRectangle.Bottom);
                uncalibratedRectangles.Add(newRectangle);
            }

            _uncalibratedRectangles.Clear();
            _uncalibratedRectangles.AddRange(uncalibratedRectangles);
        }

        #endregion

        private static Rectangle GetRectangle(RectangleSetup rectangleSetup)
        {
            return new Rectangle(left: rectangleSetup.Left,
                                 top: rectangleSetup.Top,
                                 right: rectangleSetup.Right,
                                 bottom: rectangleSetup.Bottom);
        }

        private static RectangleSetup ExtractRectangleSetup(IReadonlyRectangle rectangle)
        {
            return new RectangleSetup
                   {
                       Left = rectangle.Left,
                       Top = rectangle.Top,
                       Right = rectangle.Right,
                       Bottom = rectangle.Bottom
                   };
        }

        /// <summary>
        /// Replaces one rectangle with the parts left outside the gate: full-width bands above and
        /// below the gate's depth range, plus left and right pieces limited to the overlapping
        /// depth band, so the parts do not overlap. E.g. a rectangle at index 0 to 10 and depth 0
        /// to 10, minus a gate at index 2 to 4 and depth 3 to 6, gives depth 6 to 10 and 0 to 3
        /// over the full width, then index 0 to 2 and 4 to 10 at depth 3 to 6: area 94 of 100.
        /// </summary>
        private static void Subtract(IBoxGate gate, Rectangle uncalibratedRectangle, ICollection<Rectangle> newUncalibratedRectangles)
        {
            // A gate that only touches an edge, or lies fully outside, keeps the rectangle
            // unchanged; a gate covering it entirely adds nothing, which removes it.
            if (gate.IndexStart >= uncalibratedRectangle.Right || gate.IndexEnd <= uncalibratedRectangle.Left ||
                gate.DepthEnd <= uncalibratedRectangle.Bottom || gate.DepthStart >= uncalibratedRectangle.Top)
            {
                newUncalibratedRectangles.Add(uncalibratedRectangle);
                return;
            }

            // Band between the gate's deepest edge and the rectangle top, added only when that
            // edge lies strictly inside.
            if (gate.DepthEnd < uncalibratedRectangle.Top && gate.DepthEnd > uncalibratedRectangle.Bottom)
            {
                var rectangle = new Rectangle(left: uncalibratedRectangle.Left,
                                              top: uncalibratedRectangle.Top,
                                              right: uncalibratedRectangle.Right,
                                              bottom: gate.DepthEnd);
                newUncalibratedRectangles.Add(rectangle);
            }

            // Band between the rectangle bottom and the gate's shallowest edge.
            if (gate.DepthStart > uncalibratedRectangle.Bottom && gate.DepthStart < uncalibratedRectangle.Top)
            {
                var rectangle = new Rectangle(left: uncalibratedRectangle.Left,
                                              top: gate.DepthStart,
                                              right: uncalibratedRectangle.Right,
                                              bottom: uncalibratedRectangle.Bottom);
                newUncalibratedRectangles.Add(rectangle);
            }

            // Clipping depth to the gate keeps this piece from overlapping the two bands.
            if (gate.IndexStart > uncalibratedRectangle.Left && gate.IndexStart < uncalibratedRectangle.Right)
            {
                var rectangle = new Rectangle(left: uncalibratedRectangle.Left,
                                              top: Math.Min(uncalibratedRectangle.Top, gate.DepthEnd),
                                              right: gate.IndexStart,
                                              bottom: Math.Max(uncalibratedRectangle.Bottom, gate.DepthStart));
                newUncalibratedRectangles.Add(rectangle);
            }

            if (gate.IndexEnd < uncalibratedRectangle.Right && gate.IndexEnd > uncalibratedRectangle.Left)
            {
                var rectangle = new Rectangle(left: gate.IndexEnd,
                                              top: Math.Min(uncalibratedRectangle.Top, gate.DepthEnd),
                                              right: uncalibratedRectangle.Right,
                                              bottom: Math.Max(uncalibratedRectangle.Bottom, gate.DepthStart));
                newUncalibratedRectangles.Add(rectangle);
            }
        }

        private void AddZoneArea()
        {
            // Top takes the maximum depth offset and bottom the minimum, matching the depth
            // convention Subtract relies on.
            var rectangle = new Rectangle(left: _zone.IndexOffsetMinimum.Value,
                                          top: _zone.DepthOffsetMaximum.Value,
                                          right: _zone.IndexOffsetMaximum.Value,
                                          bottom: _zone.DepthOffsetMinimum.Value);
            _uncalibratedRectangles.Add(rectangle);
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }
    }
}
