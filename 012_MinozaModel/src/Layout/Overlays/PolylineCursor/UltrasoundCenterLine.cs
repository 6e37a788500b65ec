/*
 * Draws one dashed horizontal line across the view where an ultrasound axis reaches zero, while
 * IsVisible is set and zero lies within the axis. BindToConfiguration moves the subscription to
 * the new axis's Changed event and recomputes. Axis changes and visibility changes both rebuild
 * the single segment and raise Changed.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;

using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Data;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
  public sealed class UltrasoundCenterLine : PolylineCursorBase, IPolylineCursor
  {
    public Color Color => UltrasoundColors.Green;
    public Color ContrastColor => UltrasoundColors.Green;
    public int DashSize => 10;
    public LineStyle DashStyle => LineStyle.Dashed;
    public int Thickness => 2;
    public bool IsBlinking => false;
    public string Label => null;
    public int FontSize => default;
    public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

    /// <summary>
    /// Always holds exactly one segment, which is emptied and refilled; it stays empty while the
    /// line is hidden or unbound.
    /// </summary>
    private readonly List<List<TwoDimensionalPoint>> _segments = new List<List<TwoDimensionalPoint>>();

    public event Action Changed;
    public UltrasoundCenterLine()
    {
      _segments.Add(new List<TwoDimensionalPoint>());
    }

    public void Dispose()
    {
      UnbindFromConfiguration();
    }

    private IReadOnlyAxis _ultrasoundAxis;
    private bool _isVisible;

    public void BindToConfiguration(IReadOnlyAxis ultrasoundAxis)
    {
      UnsubscribeFromEvents();

      _ultrasoundAxis = ultrasoundAxis;

      SubscribeToEvents();

      UpdatePoints();
    }

    public void UnbindFromConfiguration()
    {
      UnsubscribeFromEvents();

      _ultrasoundAxis = null;
    }

    private void UnsubscribeFromEvents()
    {
      if (_ultrasoundAxis != null)
      {
        _ultrasoundAxis.Changed -= OnUltrasoundAxisChanged;
      }
    }

    private void SubscribeToEvents()
    {
      if (_ultrasoundAxis != null)
      {
        _ultrasoundAxis.Changed += OnUltrasoundAxisChanged;
      }
    }

    private void OnUltrasoundAxisChanged(object source)
    {
      UpdatePoints();
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        // Setting the same value again skips the redraw.
        if (_isVisible == value)
        {
          return;
        }

        _isVisible = value;
        UpdatePoints();
      }
    }

    private void UpdatePoints()
    {
      _segments[0].Clear();

      if (_isVisible && _ultrasoundAxis != null)
      {
        // Gives zero's position as a fraction measured from the axis start, then flips it. With
        // Start −20 and Range 80, −(−20) / 80 = 0.25, so the ratio is 0.75.
        double ratio = 1 - -_ultrasoundAxis.Start / _ultrasoundAxis.Range;

        // When zero lies outside the axis, nothing is drawn. For example, Start 10 and Range 80
        // give 1 − (−0.125) = 1.125, which fails this check.
        if (ratio >= 0 && ratio <= 1)
        {
          var point1 = new TwoDimensionalPoint(0.0, ratio);
          var point2 = new TwoDimensionalPoint(1.0, ratio);

          _segments[0].Add(point1);
          _segments[0].Add(point2);
        }
      }

      Changed?.Invoke();
    }
  }
}
