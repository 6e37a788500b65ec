/*
 * Draws a box gate's four boundary lines over a TFM end-scan view: two at its depth limits and two
 * at its index limits. BindToConfiguration replaces the gate, zone, specimen, state and axis,
 * subscribes to the gate's Changed event and recomputes. Encoder offset changes, show-gates
 * toggles and gate changes all go through the same UpdatePoints. A plate specimen gets straight
 * full-width and full-height lines from zone ratios, while an axial specimen builds each line
 * through TfmZoneGeometryUtils using the specimen and the encoder offset. When the gate should not
 * be shown, all four lists are emptied and Changed still fires.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.Layout.Utils;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.DataComponent.Extension;

using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Math;
using System.Runtime.CompilerServices;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
  public sealed class TfmEndScanGate : PolylineCursorBase, IPolylineCursor
  {
    /// <summary>
    /// Holds the four point lists by reference, in the fixed order depth start, depth end, index
    /// start, index end. Updating a list therefore updates Segments without rebuilding it.
    /// </summary>
    private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments;

    private readonly List<TwoDimensionalPoint> _depthStartPoints = new List<TwoDimensionalPoint>();
    private readonly List<TwoDimensionalPoint> _depthEndPoints = new List<TwoDimensionalPoint>();
    private readonly List<TwoDimensionalPoint> _indexStartPoints = new List<TwoDimensionalPoint>();
    private readonly List<TwoDimensionalPoint> _indexEndPoints = new List<TwoDimensionalPoint>();

    private IBoxGate _boxGate;
    private ITotalFocusingMethodComputationZone _zone;
    private ISpecimen _specimen;
    private State _state;
    private double _encoderIndexOffsetInMeter;
    /// <summary>
    /// Defaults to true, so a bound gate is drawn until UpdateShowGates turns it off.
    /// </summary>
    private bool _showGates = true;
    private ITfmEndScanAxis _tfmEndScanAxis;

    /// <summary>
    /// Falls back to gate A's color while no gate is bound.
    /// </summary>
    public Color Color => _boxGate == null ? UltrasoundColors.GateAColor : UltrasoundColors.GetGateColor(_boxGate.Id);
    public Color ContrastColor => Color;
    public int DashSize => 4;
    public LineStyle DashStyle => LineStyle.Dashed;
    public int Thickness => 2;
    public bool IsBlinking => false;
    public string Label => null;
    public int FontSize => default;
    public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

    public event Action Changed;

    public TfmEndScanGate() : base()
    {
      _segments = new List<IReadOnlyList<TwoDimensionalPoint>>()
      {
        _depthStartPoints,
        _depthEndPoints,
        _indexStartPoints,
        _indexEndPoints
      };
    }

    public void Dispose()
    {
      UnsubscribeFromEvents();
    }

    public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone, ISpecimen specimen, State state, ITfmEndScanAxis tfmEndScanAxis)
    {
      UnsubscribeFromEvents();

      _boxGate = boxGate;
      _zone = zone;
      _specimen = specimen;
      _state = state;
      _tfmEndScanAxis = tfmEndScanAxis;

      SubscribeToEvents();

      UpdatePoints();
    }

    public void UnbindFromConfiguration()
    {
      UnsubscribeFromEvents();

      _boxGate = null;
      _zone = null;
      _specimen = null;
      _tfmEndScanAxis = null;
    }

    public void SetEncoderIndexOffsetInMeter(double encoderIndexOffsetInMeter)
    {
      // Skips the redraw when the offset is approximately unchanged.
      if(Comparison.AreApproximatelyEqual(_encoderIndexOffsetInMeter, encoderIndexOffsetInMeter))
      {
        return;
      }

      _encoderIndexOffsetInMeter = encoderIndexOffsetInMeter;
      UpdatePoints();
    }

    internal void UpdateShowGates(bool showGates)
    {
      _showGates = showGates;
      UpdatePoints();
    }

    private void UnsubscribeFromEvents()
    {
      if(_boxGate != null)
      {
        _boxGate.Changed -= OnBoxGateChanged;
      }
    }

    private void SubscribeToEvents()
    {
      if(_boxGate != null)
      {
        _boxGate.Changed += OnBoxGateChanged;
      }
    }

    private void OnBoxGateChanged()
    {
      UpdatePoints();
    }

    private void UpdatePoints()
    {
      UpdatePointsIfValid();
      // Raised after every recomputation, including the cleared case, so the view drops the gate
      // lines.
      Changed?.Invoke();
    }

    private void UpdatePointsIfValid()
    {
      if (!NeedGate())
      {
        ClearAllPoints();
        return;
      }

      // Axial and plate specimens use different geometry, chosen again on every update.
      if (_specimen.IsAxial())
      {
        UpdateAxialSegments();
      }
      else
      {
        UpdatePlateSegments();
      }
    }

    private void ClearAllPoints()
    {
      _depthStartPoints.Clear();
      _depthEndPoints.Clear();
      _indexStartPoints.Clear();
      _indexEndPoints.Clear();
    }

    /// <summary>
    /// Returns false when the gate, zone or specimen is missing, the gate is disabled, gates are
    /// hidden, or the state is calibration and the gate is not gate A. During calibration only gate
    /// A is drawn.
    /// </summary>
    private bool NeedGate()
    {
      if (_boxGate == null || _zone == null || _specimen == null)
      {
        return false;
      }

      if (!_boxGate.Enabled)
      {
        return false;
      }

      if (!_showGates)
      {
        return false;
      }

      if (_boxGate.Id != GateID.A && _state == State.Calibration)
      {
        return false;
      }

      return true;
    }

    private void UpdatePlateSegments()
    {
      // The indexed assignments below need each list to hold two entries, and ClearAllPoints may
      // have emptied them.
      AllocatePointsIfNeeded();

      double indexStart = TfmZoneGeometryUtils.GetVolumetricIndexPositionRatio(_zone, _boxGate.IndexStart);
      double indexEnd = TfmZoneGeometryUtils.GetVolumetricIndexPositionRatio(_zone, _boxGate.IndexEnd);
      double depthStart = TfmZoneGeometryUtils.GetVolumetricDepthPositionRatio(_zone, _boxGate.DepthStart);
      double depthEnd = TfmZoneGeometryUtils.GetVolumetricDepthPositionRatio(_zone, _boxGate.DepthEnd);

      // Depth lines span the full width from x = 0 to x = 1; the index lines below span the full
      // height from y = 1 to y = 0.
      _depthStartPoints[0] = new TwoDimensionalPoint(0, depthStart);
      _depthStartPoints[1] = new TwoDimensionalPoint(1, depthStart);

      _depthEndPoints[0] = new TwoDimensionalPoint(0, depthEnd);
      _depthEndPoints[1] = new TwoDimensionalPoint(1, depthEnd);

      _indexStartPoints[0] = new TwoDimensionalPoint(indexStart, 1);
      _indexStartPoints[1] = new TwoDimensionalPoint(indexStart, 0);

      _indexEndPoints[0] = new TwoDimensionalPoint(indexEnd, 1);
      _indexEndPoints[1] = new TwoDimensionalPoint(indexEnd, 0);
    }

    private void AllocatePointsIfNeeded()
    {
      AllocateTwoPointsIfNeeded(_depthStartPoints);
      AllocateTwoPointsIfNeeded(_depthEndPoints);
      AllocateTwoPointsIfNeeded(_indexStartPoints);
      AllocateTwoPointsIfNeeded(_indexEndPoints);
    }

    private static void AllocateTwoPointsIfNeeded(List<TwoDimensionalPoint> list)
    {
      list.Resize(2, default);
    }

    private void UpdateAxialSegments()
    {
      UpdateAxialDepthSegment(_boxGate.DepthStart, _depthStartPoints);
      UpdateAxialDepthSegment(_boxGate.DepthEnd, _depthEndPoints);
      // The start index is compared with the zone minimum and the end index with the zone maximum
      // to decide how tall each index line is.
      UpdateAxialIndexSegment(_boxGate.IndexStart, _zone.IndexOffsetMinimum.Value, _indexStartPoints);
      UpdateAxialIndexSegment(_boxGate.IndexEnd, _zone.IndexOffsetMaximum.Value, _indexEndPoints);
    }

    /// <summary>
    /// Receives the gate's DepthStart or DepthEnd despite the parameter name. It fills the given
    /// list through TfmZoneGeometryUtils, using the zone's full index range, the axis limits and
    /// the encoder offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void UpdateAxialDepthSegment(double indexEnd, List<TwoDimensionalPoint> axialDepthSegment)
    {
      TfmZoneGeometryUtils.UpdateAxialDepthSegment(
        _zone.IndexOffsetMinimum.Value,
        _zone.IndexOffsetMaximum.Value,
        indexEnd,
        _specimen,
        _zone,
        _tfmEndScanAxis.HorizontalStartInMeter, _tfmEndScanAxis.HorizontalEndInMeter, _tfmEndScanAxis.VerticalStartInMeter, _tfmEndScanAxis.VerticalEndInMeter,
        _encoderIndexOffsetInMeter,
        axialDepthSegment);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void UpdateAxialIndexSegment(double currentIndex, double indexExtrema, List<TwoDimensionalPoint> axialIndexSegment)
    {
      AllocateTwoPointsIfNeeded(axialIndexSegment);

      double depthMinimum = _zone.DepthOffsetMinimum.Value;
      double depthMaximum = _zone.DepthOffsetMaximum.Value;

      // An index line lying on the zone's own index limit is cut to the gate's depth range;
      // anywhere else it spans the zone's full depth. For example, an IndexStart equal to
      // IndexOffsetMinimum gives a line from DepthStart to DepthEnd.
      if(Comparison.AreApproximatelyEqual(currentIndex, indexExtrema))
      {
        depthMinimum = _boxGate.DepthStart;
        depthMaximum = _boxGate.DepthEnd;
      }

      axialIndexSegment[0] = GetVolumetricPoint(currentIndex, depthMinimum);
      axialIndexSegment[1] = GetVolumetricPoint(currentIndex, depthMaximum);
    }

    /// <summary>
    /// Converts an index and depth position to a view-ratio point through the specimen, the axis
    /// limits and the encoder offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private TwoDimensionalPoint GetVolumetricPoint(double indexPosition, double depthPosition)
    {
      return TfmZoneGeometryUtils.GetVolumetricPointInRatio(_specimen,
        _tfmEndScanAxis.HorizontalStartInMeter, _tfmEndScanAxis.HorizontalEndInMeter, _tfmEndScanAxis.VerticalStartInMeter, _tfmEndScanAxis.VerticalEndInMeter,
        indexPosition, depthPosition, _encoderIndexOffsetInMeter);
    }
  }
}
