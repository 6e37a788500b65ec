/*
 * Draws one data-cursor line across a TFM end-scan view at the index position held by an editable
 * zone cursor, and lets the mouse move that position. BindToConfiguration stores the popup
 * property, cursor position, specimen, zone and axis, subscribes to the cursor's PositionChanged
 * event and recomputes. Moving the mouse converts the pointer's view fraction to a surface index
 * and writes it to the cursor position; the PositionChanged event that follows rebuilds the line.
 * The stored cursor value excludes the index offset: the offset is subtracted when writing from
 * the mouse and added back when drawing.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Position;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;

using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Math;
using Point3D = FoundationCLI.Geometry3D.Point;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
  public sealed class TfmEndScanDataCursor : PolylineCursorBase, IPolylineCursor
  {
    /// <summary>
    /// Always exactly one segment of two points, created in the constructor so UpdatePoints can
    /// overwrite them by index.
    /// </summary>
    private readonly List<List<TwoDimensionalPoint>> _segments = new List<List<TwoDimensionalPoint>>();
    private readonly ControlInteraction _controlInteraction;
    private IEditablePosition _zoneCursorPosition;
    private ISpecimen _specimen;
    private ITotalFocusingMethodComputationZone _zone;
    private ITfmEndScanAxis _tfmEndScanAxis;
    /// <summary>
    /// Added to the cursor value when drawing and subtracted when converting a mouse position;
    /// starts at 0.
    /// </summary>
    private double _indexOffset;

    public Color Color => UltrasoundColors.DataCursorColor;
    public Color ContrastColor => UltrasoundColors.CursorContrastColor;
    public int DashSize => default;
    public LineStyle DashStyle => LineStyle.Solid;
    public int Thickness => 2;
    public bool IsBlinking => false;
    public string Label => null;
    public override LabelStackAnchor LabelStackAnchor {
      get { return LabelStackAnchor.TopLeft; }
    }
    public int FontSize => default;
    public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;
    public override IControlInteraction ControlInteraction => _controlInteraction;

    public event Action Changed;

    public TfmEndScanDataCursor() : base()
    {
      _controlInteraction = new ControlInteraction(InteractionCaptionType.IndexSection);
      _segments.Add(new List<TwoDimensionalPoint>() { default, default });
    }

    public void Dispose()
    {
      UnbindFromConfiguration();
    }

    public void BindToConfiguration(INumericProperty<double> popupProperty, IEditablePosition zoneCursorPosition, ISpecimen specimen, ITotalFocusingMethodComputationZone zone, ITfmEndScanAxis tfmEndScanAxis)
    {
      UnsubscribeFromEvents();

      _controlInteraction.Value = popupProperty;
      _zoneCursorPosition = zoneCursorPosition;
      _specimen = specimen;
      _zone = zone;
      _tfmEndScanAxis = tfmEndScanAxis;

      SubscribeToEvents();

      UpdatePoints();
    }

    public void UnbindFromConfiguration()
    {
      UnsubscribeFromEvents();

      _controlInteraction.Value = null;
      _zoneCursorPosition = null;
      _zone = null;
      _specimen = null;
      _tfmEndScanAxis = null;
    }

    public void Update(double indexOffset)
    {
      // Skips the redraw when the offset has not meaningfully changed.
      if (Comparison.AreApproximatelyEqual(_indexOffset, indexOffset))
      {
        return;
      }

      _indexOffset = indexOffset;
      UpdatePoints();
    }

    /// <summary>
    /// Forces a recomputation. Like every redraw path, it expects the cursor position, specimen,
    /// zone and axis to be bound.
    /// </summary>
    public void Update()
    {
      UpdatePoints();
    }

    public override void OnMouseMoveAt(Point pointRatio)
    {
      var convertedPointPosition = GetConvertedPointPosition(pointRatio);
      // Only X is used. Setting the value raises PositionChanged, which redraws the line through
      // OnCursorPositionPositionChanged.
      _zoneCursorPosition.SetValueAndRaiseChangedEvent(convertedPointPosition.X);
    }

    private Point GetConvertedPointPosition(Point pointRatio)
    {
      // Turns view fractions into axis meters. With HorizontalStartInMeter 0.01,
      // HorizontalRangeInMeter 0.04 and a ratio X of 0.5, the result is 0.03.
      double horizontalLocalPosition = pointRatio.X * _tfmEndScanAxis.HorizontalRangeInMeter + _tfmEndScanAxis.HorizontalStartInMeter;
      double verticalLocalPosition = pointRatio.Y * _tfmEndScanAxis.VerticalRangeInMeter + _tfmEndScanAxis.VerticalStartInMeter;
      // The horizontal axis position goes into Y and the vertical one into Z, with X fixed at 0.
      var localPoint = new Point3D(0, horizontalLocalPosition, verticalLocalPosition);
      var surfacePoint = _specimen.VolumetricPositionConverter.ConvertToSurfacePoint(localPoint);
      // The surface index, minus the offset, is clipped to the zone's index offset range so the
      // cursor cannot leave the zone.
      return new Point(Clipping.Clip(surfacePoint.Y - _indexOffset, _zone.IndexOffsetMinimum.Value, _zone.IndexOffsetMaximum.Value), surfacePoint.Z);
    }

    private void UnsubscribeFromEvents()
    {
      if (_zoneCursorPosition != null)
      {
        _zoneCursorPosition.PositionChanged -= OnCursorPositionPositionChanged;
      }
    }

    private void SubscribeToEvents()
    {
      if (_zoneCursorPosition != null)
      {
        _zoneCursorPosition.PositionChanged += OnCursorPositionPositionChanged;
      }
    }

    private void OnCursorPositionPositionChanged(object sender, double e)
    {
      UpdatePoints();
    }

    private void UpdatePoints()
    {
      // The line runs from the zone's minimum depth to its maximum depth at one surface index.
      // Both ends pass through the specimen's converter before being mapped to view ratios, so
      // their index ratios can differ.
      double surfacePosition = _zoneCursorPosition.Value + _indexOffset;

      var surfaceStart = new Point3D(0, surfacePosition, _zone.DepthOffsetMinimum.Value);
      var surfaceEnd = new Point3D(0, surfacePosition, _zone.DepthOffsetMaximum.Value);

      IVolumetricPositionConverter volumetricPositionConverter = _specimen.VolumetricPositionConverter;
      var volumetricStart = volumetricPositionConverter.ConvertToVolumetricPoint(surfaceStart);
      var volumetricEnd = volumetricPositionConverter.ConvertToVolumetricPoint(surfaceEnd);

      double startingPointIndexRatio = GetIndexRatio(volumetricStart.Y);
      double startingPointDepthRatio = GetDepthRatio(volumetricStart.Z);
      double endingPointIndexRatio = GetIndexRatio(volumetricEnd.Y);
      double endingPointDepthRatio = GetDepthRatio(volumetricEnd.Z);

      var list = _segments[0];
      list[0] = new TwoDimensionalPoint(startingPointIndexRatio, startingPointDepthRatio);
      list[1] = new TwoDimensionalPoint(endingPointIndexRatio, endingPointDepthRatio);

      Changed?.Invoke();
    }

    private static double GetRatio(double start, double end, double value)
    {
      return (value - start) / (end - start);
    }

    private double GetIndexRatio(double value)
    {
      return GetRatio(_tfmEndScanAxis.HorizontalStartInMeter, _tfmEndScanAxis.HorizontalEndInMeter, value);
    }

    private double GetDepthRatio(double value)
    {
      // Vertical ratios are inverted, so the vertical start maps to 1 and the vertical end to 0.
      // With start 0, end 0.1 and Z 0.025, the result is 1 − 0.25 = 0.75.
      return 1 - GetRatio(_tfmEndScanAxis.VerticalStartInMeter, _tfmEndScanAxis.VerticalEndInMeter, value);
    }
  }
}
