/*
 * Fits scan, index and depth axis limits around a set of probe solids. UpdateAxisLimits builds a
 * BoundingBox from the origin, the first and last pulser and receiver elements, and the pulser
 * wedge contours of each probe. It then pads the box by MarginPercentage and reshapes it for the
 * perspective and pixel counts. Finally it writes each minimum and length into three SimpleAxis
 * objects whose Start and Range are exposed.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Probe;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.FocalLaws;

namespace Minoza.Model.Layout.Scans
{
  internal sealed class CustomProbesAxis
  {
    private readonly SimpleAxis _indexAxis;
    private readonly SimpleAxis _scanAxis;
    private readonly SimpleAxis _depthAxis;

    public INumericProperty<double> IndexAxisStart => _indexAxis.Start;
    public INumericProperty<double> IndexAxisRange => _indexAxis.Range;
    public INumericProperty<double> ScanAxisStart => _scanAxis.Start;
    public INumericProperty<double> ScanAxisRange => _scanAxis.Range;
    public INumericProperty<double> DepthAxisStart => _depthAxis.Start;
    public INumericProperty<double> DepthAxisRange => _depthAxis.Range;

    /// <summary>
    /// The margin to apply the bounding box before converting to final axis values.
    /// </summary>
    public double MarginPercentage { get; set; }

    public CustomProbesAxis(double marginPercentage, UnitType unit)
    {
      MarginPercentage = marginPercentage;
      _indexAxis = new SimpleAxis(unit);
      _scanAxis = new SimpleAxis(unit);
      _depthAxis = new SimpleAxis(unit);
    }

    /// <summary>
    /// Each call rebuilds the box from scratch, so the limits reflect only the solids passed in
    /// this time.
    /// </summary>
    public void UpdateAxisLimits(IEnumerable<IProbeSolids> probeSolids, double horizontalPixelQuantity,
      double verticalPixelQuantity, Perspective perspective)
    {
      // A null sequence leaves all three axes at their previous limits.
      if (probeSolids == null)
      {
        return;
      }

      var probeSolidsList = probeSolids.ToList();

      //Calculate bounding box
      var boundingBox = new BoundingBox();
      if (probeSolidsList.Count > 0)
      {
        foreach (var probeSolid in probeSolidsList)
        {
          // Null entries add nothing to the box, not even the origin.
          if (probeSolid == null)
          {
            continue;
          }

          //Ensure probe will fit, so add 0 to the bounding box
          boundingBox.AddPoint(0, 0, 0);

          CalculateElementsBoundingBox(probeSolid.PulserElementSolids, boundingBox);
          CalculateElementsBoundingBox(probeSolid.ReceiverElementSolids, boundingBox);
          CalculateWedgeBoundingBox(probeSolid.PulserWedgeSolid, boundingBox);
        }

        // The margin is applied only to a box built from probes, not to the fixed default below.
        boundingBox.AddMargin(MarginPercentage);
      }
      else
      {
        // With no probes the box becomes a fixed span of -1 to 1 on each of the three axes.
        boundingBox.SetAll(-1, 1, -1, 1, -1, 1);
      }

      //Handle adjustment ratio
      boundingBox.ApplyAdjustmentRatio(perspective, horizontalPixelQuantity, verticalPixelQuantity);

      // Scan takes ScanLength and index takes Width as its range, each paired with that axis's
      // minimum as the start.
      _scanAxis.UpdateLimits(boundingBox.BoundingBoxScanMin, boundingBox.ScanLength);
      _indexAxis.UpdateLimits(boundingBox.BoundingBoxIndexMin, boundingBox.Width);
      _depthAxis.UpdateLimits(boundingBox.BoundingBoxDepthMin, boundingBox.Depth);
    }

    private static void CalculateElementsBoundingBox(
      IObservableList<ITransformableSolid> elements,
      BoundingBox box)
    {
      if (elements == null)
      {
        return;
      }

      // Only the first and last elements of each list are passed in, so inner elements never widen
      // the box.
      ScanPlanAutomaticZoom.CalculateProbeElementBoundingBox(elements.FirstOrDefault(), box);
      ScanPlanAutomaticZoom.CalculateProbeElementBoundingBox(elements.LastOrDefault(), box);
    }

    private static void CalculateWedgeBoundingBox(ITransformableSolid wedge, BoundingBox box)
    {
      if (wedge == null)
      {
        return;
      }
      var transformationMatrix = wedge.TransformationMatrix?.Value;
      CalculateContourBoundingBox(wedge.Top?.Value, transformationMatrix, box);
      CalculateContourBoundingBox(wedge.Side?.Value, transformationMatrix, box);
      CalculateContourBoundingBox(wedge.End?.Value, transformationMatrix, box);
    }

    private static void CalculateContourBoundingBox(
      FoundationCLI.Geometry3D.IContour contour,
      FoundationCLI.Geometry3D.TransformationMatrix transformationMatrix,
      BoundingBox box)
    {
      if (contour == null)
      {
        return;
      }
      // Without a matrix the contour is skipped rather than added untransformed.
      if (transformationMatrix == null)
      {
        return;
      }
      var contourMatrix = contour.Transform(transformationMatrix);
      box.AddContour(contourMatrix);
    }
  }
}
