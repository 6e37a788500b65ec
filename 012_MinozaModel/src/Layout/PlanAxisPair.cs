using System;

namespace Minoza.Model.Layout
{
  /// <summary>
  /// Defines a pair of orthogonal <see cref="AxisNumericLimits"/>. Creates the relationships of ratios between them
  /// so that they do not distort, and the aspect ratio does not change.
  /// </summary>
  internal sealed class PlanAxisPair : IDisposable
  {
    private AxisValueAndPixelPair _horizontalPair;
    private AxisValueAndPixelPair _verticalPair;

    /// <summary>
    /// Defines the constructor for a <see cref="PlanAxisPair"/>.
    /// </summary>
    public PlanAxisPair(AxisValueAndPixelPair horizontalPair, AxisValueAndPixelPair verticalPair)
    {
      _horizontalPair = horizontalPair;
      _verticalPair = verticalPair;
      _horizontalPair.LimitsChanged += OnLimitsChanged;
      _verticalPair.LimitsChanged += OnLimitsChanged;

      // Runs once here because no LimitsChanged event may fire until a limit actually changes.
      UpdateRatioAdjustments();
    }

    /// <inheritdoc />
    public void Dispose()
    {
      if (_horizontalPair != null)
      {
        _horizontalPair.LimitsChanged -= OnLimitsChanged;
        _horizontalPair.Dispose();
        _horizontalPair = null;
      }

      if (_verticalPair != null)
      {
        _verticalPair.LimitsChanged -= OnLimitsChanged;
        _verticalPair.Dispose();
        _verticalPair = null;
      }
    }

    /// <summary>
    /// This method reads the data-per-pixel ratio of both axes, and determines the ratio of the <see cref="Range"/>
    /// should be multiplied by the <see cref="AxisValueAndPixelPair.ApplyAdjustmentRatio"/> in order to match both
    /// ratio.
    /// </summary>
    public void UpdateRatioAdjustments()
    {
      if (!_horizontalPair.HasValidRatio || !_verticalPair.HasValidRatio)
      {
        return;
      }

      var horizontalRatio = _horizontalPair.GetDataPerPixelRatio();
      var verticalRatio = _verticalPair.GetDataPerPixelRatio();
      // Only the coarser axis is stretched, so both axes end up at the larger data per pixel and
      // nothing is cut off.
      var greatestRatio = Math.Max(horizontalRatio, verticalRatio);

      //Apply the ratio of the ratios
      var horizontalMultiplier = greatestRatio / horizontalRatio;
      // Example: 0.2 and 0.1 data per pixel give multipliers 1 and 2, so the vertical range
      // doubles.
      var verticalMultiplier = greatestRatio / verticalRatio;

      _horizontalPair.ApplyAdjustmentRatio(horizontalMultiplier);
      _verticalPair.ApplyAdjustmentRatio(verticalMultiplier);
    }

    private void OnLimitsChanged(object sender, EventArgs eventArgs)
    {
      UpdateRatioAdjustments();
    }
  }
}
