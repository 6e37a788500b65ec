/*
 * Represents a closed interval over a non-integer numeric type, split into a number of evenly
 * spaced values. Count and step are stored in plain fields and exposed through observable wrappers
 * whose accessors read those fields. Because of this, direct field writes must be followed by
 * explicit change notifications. Changing the minimum or maximum recomputes the count from the
 * step and snaps that end so the span is a whole number of steps. Arithmetic on T uses dynamic, so
 * a mismatched T fails at run time rather than at compile time.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Interval
{
  public partial class BoundedValueDiscreteClosedInterval<T> : ClosedInterval<T>, IDiscreteClosedInterval<T>
    where T : IComparable
  {
    /// <summary>
    /// Backing store for Count, read by the count accessor and written by SetCount; the fix-up
    /// helpers write it directly before _count exists.
    /// </summary>
    private int _countValue;
    private T _stepValue;
    private readonly BoundedValue<int> _count;
    private readonly ObservableValue<T> _step;
    public IBoundedValue<int> Count => _count;
    public IObservableValue<T> Step => _step;

    /// <summary>
    /// Runs once per closed generic type, so an integer T fails on first use; the exception arrives
    /// wrapped in a TypeInitializationException.
    /// </summary>
    static BoundedValueDiscreteClosedInterval()
    {
      if (typeof(T) == typeof(int) ||
          typeof(T) == typeof(uint) ||
          typeof(T) == typeof(short) ||
          typeof(T) == typeof(ushort) ||
          typeof(T) == typeof(long) ||
          typeof(T) == typeof(ulong))
        throw new NotSupportedException("Class does not handle discrete integer intervals");
    }

    public BoundedValueDiscreteClosedInterval(T minimumValue, T maximumValue, T intervalMinimum, T intervalMaximum,
      int countMinimum, int countMaximum, int countResolution, T stepValue, INotificationLock notificationLock = null, UnitType unitType = UnitType.None, bool isMinimumReadonly = false,
      bool isMaximumReadonly = false, bool isStepReadonly = false)
      : base(minimumValue, maximumValue, intervalMinimum, intervalMaximum, notificationLock, unitType, isMinimumReadonly, isMaximumReadonly)
    {
      // The count bounds are fixed before ReadjustCount clamps the current count against them.
      countMinimum = AdjustCountMinimum(countMinimum);
      countMaximum = AdjustCountMaximum(countMinimum, countMaximum);
      _stepValue = stepValue;

      AdjustStepAndCount();
      ReadjustCount(countMinimum, countMaximum, countResolution);

      // This runs before _count and _step exist, so it works only on the backing fields.
      UpdateStep();

      var countAccessor = new DelegatedValueAccessor<int>(() => _countValue, SetCount);
      // Count is always created read-only for callers; internal code changes it through
      // _count.SetValue.
      var countIsReadOnlyAccessor = new LocalValueAccessor<bool>(true);
      _count = new BoundedValue<int>(
        BoundaryFactory<int>.CreateAutomatic(countMinimum, countMaximum),
        (Resolution<int>)ResolutionFactory<int>.Create(countResolution),
        countAccessor,
        countIsReadOnlyAccessor,
        UnitType.None,
        new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext()) {DebugName = "Count"},
        _notificationLock);

      var stepAccessor = new DelegatedValueAccessor<T>(() =>  _stepValue, SetStep);
      var stepIsReadOnlyAccessor = new LocalValueAccessor<bool>(isStepReadonly);
      _step = new ObservableValue<T>(
        stepAccessor,
        stepIsReadOnlyAccessor,
        unitType, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext()) {DebugName = "Step"},
        _notificationLock);

      // Recomputes the step from the final count once both wrappers are in place.
      UpdateStep();
    }

    /// <summary>
    /// Copies by re-running the main constructor, so the other interval's values go through the
    /// same count and step fix-ups again.
    /// </summary>
    public BoundedValueDiscreteClosedInterval(BoundedValueDiscreteClosedInterval<T> other) : this(other.Minimum.Value,
      other.Maximum.Value,
      other.Minimum.Minimum,
      other.Maximum.Maximum,
      other.Count.Minimum,
      other.Count.Maximum,
      other.Count.Resolution,
      other.Step.Value,
      other._notificationLock,
      other.Step.Unit,
      other.Minimum.IsReadOnly,
      other.Maximum.IsReadOnly,
      other.Step.IsReadOnly)
    {
    }

    #region Setters
    public virtual void SetStepValue(T value)
    {
      _step.SetValue(value);
    }

    /// <summary>
    /// Writes the step field directly, then re-applies the current maximum. The SetMaximumValue
    /// override then recomputes the count and snaps the maximum to a whole number of the new steps.
    /// </summary>
    public virtual void SetStepValueByChangingMaxValue(T value)
    {
      if (!_stepValue.Equals(value))
      {
        _stepValue = value;
        _step.NotifyValuePropertyChanged();
      }

      var oldMax = Maximum.Value;
      SetMaximumValue(Maximum.Value);
      if (!Maximum.Value.Equals(oldMax))
      {
        _maximum.NotifyValuePropertyChanged();
      }
    }

    public virtual void SetStepValueByChangingMinValue(T value)
    {
      if (!_stepValue.Equals(value))
      {
        _stepValue = value;
        _step.NotifyValuePropertyChanged();
      }

      var oldMin = Minimum.Value;
      SetMinimumValue(Minimum.Value);
      if (!Minimum.Value.Equals(oldMin))
      {
        _minimum.NotifyValuePropertyChanged();
      }
    }

    /// <summary>
    /// Builds a throwaway interval from the candidate values. If its own fix-ups move the minimum,
    /// maximum or step, the triple is rejected with an ArgumentException before anything on this
    /// instance changes.
    /// </summary>
    public virtual void SetMinMaxStepValues(T minimumValue, T maximumValue, T stepValue)
    {
      var inter = new BoundedValueDiscreteClosedInterval<T>(
        minimumValue, maximumValue, _minimum.Minimum, _maximum.Maximum, _count.Minimum, _count.Maximum, _count.Resolution, stepValue);

      // check coherence : values must be coherent with step
      // This is a common case for double for example : step = (max - min) / (count - 1) 
      if (!(Comparison.AreApproximatelyEqual(inter.Minimum.Value, minimumValue) &&
            Comparison.AreApproximatelyEqual(inter.Maximum.Value, maximumValue))
          || !Comparison.AreApproximatelyEqual(inter.Step.Value, stepValue))
      {
        throw new ArgumentException("DiscreteClosedInterval : Min, max and step values are not coherent.");
      }

      if (!_minimumValue.Equals(minimumValue))
      {
        _minimumValue = minimumValue;
        _minimum.NotifyValuePropertyChanged();
      }

      if (!_maximumValue.Equals(maximumValue))
      {
        _maximumValue = maximumValue;
        _maximum.NotifyValuePropertyChanged();
      }

      this._step.SetValue(stepValue);
      this._count.SetValue(inter.Count.Value);
    }
    #endregion

    private void SetCount(int value)
    {
      _countValue = value;
    }

    /// <summary>
    /// A count below 1 becomes 1 when the interval is a single point and 2 otherwise, since two
    /// distinct ends need two values.
    /// </summary>
    private int AdjustCountMinimum(int value)
    {
      if (value < 1)
      {
        if (Minimum.Value.Equals(Maximum.Value))
        {
          return 1;
        }
        else
        {
          return 2;
        }
      }
      else
        return value;
    }

    /// <summary>
    /// A maximum not above the minimum is raised. A minimum of 1 gives 2, and any other minimum
    /// gives itself, so min 3 with max 1 gives 3.
    /// </summary>
    private int AdjustCountMaximum(int countMinimum, int countMaximum)
    {
      if (countMaximum.CompareTo(countMinimum)<0
          || countMaximum.Equals(countMinimum))
      {
        if (countMinimum == 1)
        {
          return 2;
        }
        else
        {
          return countMinimum;
        }
      }
      else
        return countMaximum;
    }

    private void ReadjustCount(int countMinimum, int countMaximum, int countResolution)
    {
      // if the count is not with the bounds, adjust it, choose min if min > max
      if (_countValue < countMinimum)
      {
        _countValue = countMinimum;
      }
      else if (_countValue > countMaximum)
      {
        _countValue = countMaximum;
      }

      // adjust resolution
      _countValue = (int)System.Math.Round((double)_countValue / countResolution) * countResolution;
    }


    /// <summary>
    /// Step is the span divided by the gaps between values: min 0, max 10 and count 5 give 10/4 =
    /// 2.5. With a count of 1 or less it falls back to default(T).
    /// </summary>
    private void UpdateStep()
    {
      dynamic max = Maximum.Value;
      dynamic min = Minimum.Value;

      if (_countValue > 1)
      {
                dynamic calculatedValue = (max - min);
                _stepValue = calculatedValue / (_countValue - 1);
            }
      else
      {
        _stepValue = default(T);
      }
    }

    private void UpdateCount()
    {
      // An interval with distinct ends cannot hold a single value, so a count of 1 is raised to 2.
      if (!Minimum.Value.Equals(Maximum.Value) && Count.Value == 1)
      {
        Count.Value = 2;
      }
    }

    protected override void SetMinimumValue(T value)
    {
      base.SetMinimumValue(value);
      dynamic max = Maximum.Value;
      dynamic step = Step.Value;
       var difference = max - value;

      // With max 10, step 2.5 and value 1, the difference is 9. That gives floor(3.6)+1 = 4
      // values.
      _count.SetValue((int)System.Math.Floor(difference / _stepValue) + 1);
      UpdateCount();

      // Set minimum value to the last multiple of _stepValue
      T aux = max - (_countValue - 1) * step;
      base.SetMinimumValue(aux);
    }

    protected override void SetMaximumValue(T value)
    {
      base.SetMaximumValue(value);
      dynamic min = Minimum.Value;
      dynamic step = Step.Value;

      // NOTE: we can't have T : System.Numerics.INumber<T>, because it does not exist
      // in .net framework. To go with, we can use dynamic to remove compile check.
      dynamic difference = value - min;

      // With min 0, step 2.5 and value 9, this gives floor(3.6)+1 = 4 values.
      _count.SetValue((int)System.Math.Floor(
        difference / _stepValue) + 1);

      UpdateCount();

      // Continuing the example, the maximum snaps down to 0 + 3*2.5 = 7.5.
      T aux = min + (_countValue - 1) * step;
      base.SetMaximumValue(aux);
    }
  }
}
