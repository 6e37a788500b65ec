using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Layout
{
  /// <summary>
  /// Defines a single axis limit on user facing value. It defines its <see cref="Start"/> and <see cref="Range"/> as
  /// bindable properties.
  /// To adjust these settings, use the <see cref="INumericProperty{T}.Value"/> of the appropriate property. To change
  /// the precision, use <see cref="INumericProperty{T}.DecimalDigits"/>. To change the unit, modify the
  /// <see cref="INumericProperty{T}.Unit"/>.
  /// For setting values higher than <see cref="INumericProperty{T}.Minimum"/>, make sure to set 
  /// <see cref="Range"/> first.
  /// </summary>
  internal sealed class AxisNumericLimits : IDisposable
  {
    private readonly TransformingNumericPropertyDecorator<double> _startTransformer;
    private readonly TransformingNumericPropertyDecorator<double> _rangeTransformer;
    private readonly PropertyChangeActionTrigger _startTrigger;
    private readonly PropertyChangeActionTrigger _rangeTrigger;
    private double _adjustedStart;
    private double _adjustedRange;
    private UnitType _adjustmentUnit;
    private bool _muteDecoratorEventRaising;

    /// <summary>
    /// Defines an event that informs the change of the Axis limits caused by the <see cref="Start"/> or
    /// <see cref="Range"/> properties.
    /// </summary>
    public event EventHandler LimitsChanged;

    /// <summary>
    /// Defines a numeric property that represents the start of the axis in actual units supported by the attached
    /// instrumentation.
    /// </summary>
    public INumericProperty<double> Start { get; }

    /// <summary>
    /// Defines a numeric property that represents the range of the axis in actual units supported by the attached
    /// instrumentation.
    /// </summary>
    public INumericProperty<double> Range { get; }

    /// <summary>
    /// Defines a numeric property that represents the start of the axis with any applied adjustment. It areas any
    /// value modifications described in <see langword="TransformingNumericPropertyDecorator`"/>
    /// with units converted where needed, the underlying value gets manipulated,
    /// non-physically to maintain aspect ratio.
    /// </summary>
    public INumericProperty<double> AdjustedStart => _startTransformer;

    /// <summary>
    /// Defines a numeric property that represents the range of the axis with any applied adjustment. It areas any
    /// value modifications described in <see langword="TransformingNumericPropertyDecorator`"/>
    /// with units converted where needed, the underlying value gets manipulated,
    /// non-physically to maintain aspect ratio.
    /// </summary>
    public INumericProperty<double> AdjustedRange => _rangeTransformer;

    /// <summary>
    /// When <see langword="true"/>, the <see cref="Start"/> should always be adjusted such that the middle of the axis
    /// aligns with 0.
    /// </summary>
    public bool AlwaysCenteredAtZero { get; set; }

    /// <summary>
    /// Constructor for a single <see cref="AxisNumericLimits"/>.
    /// </summary>
    /// <param name="start">The <see cref="INumericProperty{double}"/> to control the start limit.</param>
    /// <param name="range">The <see cref="INumericProperty{double}"/> to control the range limit.</param>
    public AxisNumericLimits(INumericProperty<double> start, INumericProperty<double> range)
    {
      Start = start;
      Range = range;
      // Changes to the source Start or Range go through OnLimitsChanged, which mutes the decorator
      // events while LimitsChanged runs.
      _startTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Start, OnLimitsChanged);
      _rangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Range, OnLimitsChanged);

      // The transforms ignore the source value and return the stored adjusted value, converted to
      // the current unit.
      _startTransformer = new TransformingNumericPropertyDecorator<double>(Start, GetStartTransform);
      _rangeTransformer = new TransformingNumericPropertyDecorator<double>(Range, GetRangeTransform);

      // Starts with no adjustment, so the adjusted properties equal Start and Range until a ratio
      // is applied.
      RemoveAdjustmentRatio();
    }

    /// <inheritdoc />
    public void Dispose()
    {
      _startTrigger.Dispose();
      _rangeTrigger.Dispose();
      _startTransformer.Dispose();
      _rangeTransformer.Dispose();
    }

    /// <summary>
    /// Adjusts the <see cref="AdjustedStart"/> and <see cref="AdjustedRange"/> with the given ratio. Range values
    /// are multiplied by the <paramref name="ratio"/>, and the start values are offset to keep the midpoint consistent.
    /// If <see cref="AlwaysCenteredAtZero"/> is true, then the <see cref="AdjustedStart"/> always aligns such that 0
    /// is in the middle of the axis.
    /// </summary>
    /// <param name="ratio">The ratio to multiple the range by.</param>
    public void ApplyAdjustmentRatio(double ratio)
    {
      var range = Range.Value;
      // Example: a range of 100 with ratio 1.5 gives an adjusted range of 150.
      _adjustedRange = range * ratio;

      if (AlwaysCenteredAtZero)
      {
        //keep start adjusted such that 0 is in the center
        _adjustedStart = -(_adjustedRange / 2);
      }
      else
      {
        //get the change to apply in the start value
        var startChange = (_adjustedRange - range) / 2;

        //Apply the offset change to keep the middle point consistent
        _adjustedStart = Start.Value - startChange;
      }

      // The unit is recorded so that later reads convert the stored values if Start.Unit changes
      // afterwards.
      _adjustmentUnit = Start.Unit;

      // Outside LimitsChanged handling this raises the adjusted events now; inside it they are
      // muted to avoid raising them twice.
      ForceRaiseDecoratorEvents();
    }

    /// <summary>
    /// Removes the adjustment caused by any call to <see cref="ApplyAdjustmentRatio"/> or
    /// <see cref="ApplyAdjustmentRatio"/>. The <see cref="AdjustedStart"/> and <see cref="AdjustedRange"/> will be
    /// the unchanged values.
    /// </summary>
    public void RemoveAdjustmentRatio()
    {
      _adjustedStart = Start.Value;
      _adjustedRange = Range.Value;
      _adjustmentUnit = Start.Unit;

      ForceRaiseDecoratorEvents();
    }

    private double GetStartTransform(double value)
    {
      // The argument is ignored on purpose: the adjusted value is fully determined by the stored
      // start and the recorded unit.
      return UnitUtils.Convert(_adjustedStart, _adjustmentUnit, Start.Unit);
    }

    private double GetRangeTransform(double value)
    {
      return UnitUtils.Convert(_adjustedRange, _adjustmentUnit, Range.Unit);
    }

    private void OnLimitsChanged(double value)
    {
      //Mute events raised by the decorators to avoid double event raises.
      //This also guarantees the first to fire is Start, then AdjustedStart.
      _muteDecoratorEventRaising = true;
      RemoveAdjustmentRatio();
      LimitsChanged?.Invoke(this, EventArgs.Empty);
      // The flag is only cleared on a normal return; if a handler throws, decorator events stay
      // muted.
      _muteDecoratorEventRaising = false;
    }

    private void ForceRaiseDecoratorEvents()
    {
      if (_muteDecoratorEventRaising)
      {
        return;
      }

      _startTransformer.NotifyValueChanged();
      _rangeTransformer.NotifyValueChanged();
    }
  }
}
