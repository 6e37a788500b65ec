/*
 * Draws two full-height vertical dashed lines that mark where a TCG section's start and end
 * indexes fall on the horizontal axis, but only while gate A is configured for sound path.
 * BindToConfiguration moves the event subscriptions to the new section and gate, then recomputes.
 * Section index changes and changes to gate A's configuration type both trigger the same
 * recomputation, which rebuilds the segments and raises Changed.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;

using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
  public sealed class TcgSectionIndexCursor : PolylineCursorBase, IPolylineCursor
  {
    private IAxis _xAxis;

    /// <summary>
    /// Holds either no segments or exactly two, one per marker line; callers read it through
    /// Segments.
    /// </summary>
    private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments = new List<IReadOnlyList<TwoDimensionalPoint>>();
    private ITcgSection _tcgSection;
    private IGate _gateA;

    public Color Color => UltrasoundColors.GateAColor;
    public Color ContrastColor => Color;
    public int DashSize => 10;
    public LineStyle DashStyle => LineStyle.Dashed;
    public int Thickness => 2;
    public bool IsBlinking => false;
    public string Label => null;
    public int FontSize => default;
    public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

    public event Action Changed;

    public TcgSectionIndexCursor() : base()
    {
    }

    public void BindToConfiguration(IAxis xAxis, ITcgSection tcgSection, IGate gateA)
    {
      // Detaching from the previous section and gate first keeps handlers from stacking up when
      // the cursor is rebound.
      UnsubscribeFromEvents();

      _xAxis = xAxis;
      _tcgSection = tcgSection;
      _gateA = gateA;

      SubscribeToEvents();

      UpdatePoints();
    }

    public void UnBindFromConfiguration()
    {
      UnsubscribeFromEvents();

      _xAxis = null;
    }

    public void Dispose()
    {
      UnsubscribeFromEvents();
    }

    private void OnGateAConfigurationTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      UpdatePoints();
    }

    private void OnIndexChanged()
    {
      UpdatePoints();
    }

    private void UpdatePoints()
    {
      _segments.Clear();

      // A null gate makes this comparison false, so the segments stay empty. In the sound-path
      // case, the section and axis must already be bound.
      if (_gateA?.ConfigurationType.Value == GateConfigurationType.SoundPath)
      {
        // Maps an index to a 0–1 fraction of the axis. With Start 10, Range 40 and StartIndex 20,
        // this gives (20 − 10) / 40 = 0.25. Indexes outside the axis give values below 0 or above
        // 1.
        double minimum = (_tcgSection.StartIndex - _xAxis.Start.Value) / _xAxis.Range.Value;
        double maximum = (_tcgSection.EndIndex - _xAxis.Start.Value) / _xAxis.Range.Value;

        // Each marker runs from y = 1 to y = 0, the whole height of the view.
        _segments.Add(new List<TwoDimensionalPoint>
        {
          new TwoDimensionalPoint(minimum, 1),
          new TwoDimensionalPoint(minimum, 0),
        });

        _segments.Add(new List<TwoDimensionalPoint>
        {
          new TwoDimensionalPoint(maximum, 1),
          new TwoDimensionalPoint(maximum, 0),
        });
      }

      // Raised even when the segments were cleared, so listeners drop the lines when gate A leaves
      // sound path.
      Changed?.Invoke();
    }

    private void SubscribeToEvents()
    {
      if (_tcgSection is not null)
      {
        _tcgSection.IndexChanged += OnIndexChanged;
      }

      if (_gateA is not null)
      {
        _gateA.ConfigurationType.PropertyChanged += OnGateAConfigurationTypeChanged;
      }
    }

    private void UnsubscribeFromEvents()
    {
      if (_tcgSection is not null)
      {
        _tcgSection.IndexChanged -= OnIndexChanged;
      }

      if (_gateA is not null)
      {
        _gateA.ConfigurationType.PropertyChanged -= OnGateAConfigurationTypeChanged;
      }
    }
  }
}
