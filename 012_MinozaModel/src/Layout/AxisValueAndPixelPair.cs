using System;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Layout
{
  /// <summary>
  /// Defines a class containing the relationship between a one-dimensional orthogonal axis and a size defined in
  /// pixels. Uses value/pixel ratios to maintain the correct non-physical ratio. Also supports triggering events to
  /// know when the ratio changes.
  /// </summary>
  internal sealed class AxisValueAndPixelPair : IDisposable
  {
    private PropertyChangeActionTrigger _pixelTrigger;
    private AxisNumericLimits _valueAxis;
    private IValueProperty<int> _pixelAxis;

    /// <summary>
    /// Defines an event that triggers anytime the ratio has changed.
    /// </summary>
    public event EventHandler LimitsChanged;

    /// <summary>
    /// When <see langword="true"/> indicates that valid values are available and the ratio is usable.
    /// </summary>
    public bool HasValidRatio => _pixelAxis.Value > 0 && _valueAxis.Range.Value > 0;

    /// <summary>
    /// Defines a constructor for a <see cref="AxisValueAndPixelPair"/>.
    /// </summary>
    /// <param name="valueAxis">The start/range value based axis object.</param>
    /// <param name="pixelAxis">The integer specifying the size of the axis in pixels.</param>
    public AxisValueAndPixelPair(AxisNumericLimits valueAxis, IValueProperty<int> pixelAxis)
    {
      _valueAxis = valueAxis;
      _pixelAxis = pixelAxis;

      _valueAxis.LimitsChanged += OnValueLimitsChanged;
      _pixelTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pixelAxis, OnPixelLimitsChanged);
    }

    /// <summary>
    /// Gets the ratio of dat per pixel for this axis, using the current values of the range.
    /// </summary>
    /// <returns></returns>
    public double GetDataPerPixelRatio()
    {
      // The unadjusted Range is used so that a ratio applied earlier does not feed back into the
      // next calculation.
      return _valueAxis.Range.Value / _pixelAxis.Value;
    }

    /// <summary>
    /// Forwards the method to the actual <see cref="AxisNumericLimits"/>.
    /// </summary>
    public void ApplyAdjustmentRatio(double ratio)
    {
      _valueAxis.ApplyAdjustmentRatio(ratio);
    }

    /// <summary>
    /// Forwards the method to the actual <see cref="AxisNumericLimits"/>.
    /// </summary>
    public void RemoveAdjustmentRatio()
    {
      _valueAxis.RemoveAdjustmentRatio();
    }

    /// <inheritdoc />
    public void Dispose()
    {
      if (_pixelTrigger != null)
      {
        _pixelTrigger.Dispose();
        _pixelTrigger = null;
      }

      _pixelAxis = null;

      if (_valueAxis != null)
      {
        // The adjustment is removed before unhooking so the shared axis limits are not left
        // distorted after this pair goes away.
        _valueAxis.RemoveAdjustmentRatio();
        _valueAxis.LimitsChanged -= OnValueLimitsChanged;
        _valueAxis = null;
      }
    }

    private void OnValueLimitsChanged(object sender, EventArgs e)
    {
      RaiseLimitsChanged();
    }

    private void OnPixelLimitsChanged(int pixelLength)
    {
      RaiseLimitsChanged();
    }

    private void RaiseLimitsChanged()
    {
      // Events are suppressed while the ratio is invalid, for example while the view still has
      // zero pixel size.
      if (!HasValidRatio)
      {
        return;
      }

      LimitsChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
