/*
 * Draws an index cursor as one straight segment at the cursor's value, spanning the computation
 * zone's depth range. Both endpoints are converted through the specimen and projected onto their Y
 * and Z. It redraws on construction and whenever the base requests it, and Move writes a new value
 * into the bound cursor property.
 */
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

internal class TfmIndexVolumetricCursor : TfmVolumetricCursor
{
    public TfmIndexVolumetricCursor(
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
        // The base constructor does not draw, so the first segment is built here.
        InternalUpdateCursorSegments();
    }

    protected override void UpdateCursorSegments()
    {
        InternalUpdateCursorSegments();
    }

    private void InternalUpdateCursorSegments()
    {
        // Read from the two-dimensional cursor's Value rather than from CursorValue; the method is
        // virtual so a subclass can supply the position.
        var cursorValue = GetCursorValue();
        var computationZone = this.ComputationZone;
        var volumetricSpecimen = this.Specimen;

        //// This is where the 3D mapping have to occur
        var linePoint1 = new Point(0, cursorValue, computationZone.DepthMinimum.Value);
        // Example: value 30 with depth 5 to 50 gives the points (0, 30, 5) and (0, 30, 50) before
        // conversion.
        var linePoint2 = new Point(0, cursorValue, computationZone.DepthMaximum.Value);
        var volumetricPt1 = volumetricSpecimen.ConvertToVolumetricPoint(linePoint1);
        var volumetricPt2 = volumetricSpecimen.ConvertToVolumetricPoint(linePoint2);

        var cursorSegments = new Dictionary<int, TwoDimensionalSegment>
                                  {
                                      [0] = new TwoDimensionalSegment
                                                {
                                                    Start = new TwoDimensionalPoint(volumetricPt1.Y, volumetricPt1.Z),
                                                    End = new TwoDimensionalPoint(volumetricPt2.Y, volumetricPt2.Z)
                                                }
                                  };
        this.Cursor.SegmentsInternal.Swap(cursorSegments);
    }

    /// <summary>
    /// Same effect as the base MoveCursor; the write reaches OnCursorChanged in the base, which
    /// redraws.
    /// </summary>
    public void Move(double position)
    {
        this.CursorValue.Value = position;
    }

    protected virtual double GetCursorValue()
    {
        return this.Cursor.Value.Value;
    }
}
}
