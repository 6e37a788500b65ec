/*
 * Draws a depth cursor as a polyline in volumetric coordinates. At the current depth it samples
 * index positions across the computation zone, offset by the last index position received, and
 * converts each 3D point through the specimen. Consecutive converted points are joined into
 * segments keyed from 0 using their Y and Z. The segments are rebuilt on construction, whenever
 * the base asks, and when UpdateRasterPositionAtIndex gets a different offset.
 */
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

internal class TfmDepthVolumetricCursor : TfmVolumetricCursor
{
    /// <summary>
    /// Offset added to every sampled index position; it starts at 0.
    /// </summary>
    private double _lastIndexPositionInMillimeter;

    public TfmDepthVolumetricCursor(
        IDisplayAxis indexAxis,
        IDisplayAxis depthAxis,
        INumericProperty<double> cursorValue,
        IComputationZone computationZone,
        IInternalSpecimen specimen,
        CursorUsage cursorUsage,
        Color color,
        AxisType axisType)
        : base(
              indexAxis,
              depthAxis,
              cursorValue,
              computationZone,
              specimen,
              cursorUsage,
              color,
              axisType)
    {
        // The base constructor only subscribes to events, so the first drawing happens here.
        this.InternalUpdateCursorSegments();
    }

    public void UpdateRasterPositionAtIndex(double indexPositionInMillimeter)
    {
        // An offset approximately equal to the last one is ignored, which skips a redundant
        // rebuild.
        if (Comparison.AreApproximatelyEqual(_lastIndexPositionInMillimeter, indexPositionInMillimeter))
        {
            return;
        }

        _lastIndexPositionInMillimeter = indexPositionInMillimeter;
        this.InternalUpdateCursorSegments();
    }

    protected override void UpdateCursorSegments()
    {
        this.InternalUpdateCursorSegments();
    }

    private void InternalUpdateCursorSegments()
    {
        var cursorSegments = new Dictionary<int, TwoDimensionalSegment>();
        var previousPoint = new Point(0d, 0d, 0d);

        var computationZone = this.ComputationZone;
        var minimum = computationZone.IndexMinimum.Value;
        var step = computationZone.IndexStep.Value;
        var depth = this.CursorValue.Value;

        var volumetricSpecimen = this.Specimen;

        // A zero or negative step builds no segments, and the empty swap below clears the cursor.
        if (step > 0)
        {
            // Example: minimum 0, maximum 10, step 2.5 gives length 5, points at 0 to 10, and 4
            // segments keyed 0 to 3. With step 3 the length is about 4.33, so i reaches 4 and the
            // last sample is at 12.
            var length = ((computationZone.IndexMaximum.Value - minimum) / step) + 1;

            for (var i = 0; i < length; i++)
            {
                // Calculate the current position in the volumetric view
                // Scan position stays at 0
                // Index position starts with the specified minimum (offset by the last index position) and increments by the specified step
                // Depth doesn't change
                var scanPosition = (i * step) + minimum + _lastIndexPositionInMillimeter;
                // Whatever its local name, this value becomes the point's second coordinate, with
                // depth as the third.
                var currentPoint = new Point(0d, scanPosition, depth);

                // Convert to volumetric position in 2D
                var volumetricPoint = volumetricSpecimen.ConvertToVolumetricPoint(currentPoint);

                if (i > 0)
                {
                    var cursorSegment = new TwoDimensionalSegment
                                            {
                                                Start = new TwoDimensionalPoint(previousPoint.Y, previousPoint.Z),
                                                End = new TwoDimensionalPoint(volumetricPoint.Y, volumetricPoint.Z)
                                            };

                    // Add the points to compose the cursor line
                    cursorSegments.Add(i - 1, cursorSegment);
                }

                // The first iteration only seeds previousPoint; each later point closes one
                // segment and then starts the next.
                previousPoint = volumetricPoint;
            }
        }

        this.Cursor.SegmentsInternal.Swap(cursorSegments);
    }
}
}
