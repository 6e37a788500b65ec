namespace BaseUtil.Net.Interval
{
  public partial class BoundedValueDiscreteClosedInterval<T>
  {
    /// <summary>
    /// Keeps both ends and fits the count to the step: the count is the number of requested steps
    /// that best fill the range, plus one; the callers then bound the count and derive the step as
    /// range / (count - 1) (UpdateStep). For example, 0 to 10 with a step of 2.6 gives 5 points and
    /// a step of 2.5. Equal ends give one point; a step that is not positive gives no count, which
    /// the count bounds then raise.
    /// </summary>
    private void AdjustStepAndCount()
    {
      dynamic min = _minimumValue;
      dynamic max = _maximumValue;
      dynamic step = _stepValue;

      if (min.Equals(max))
      {
        _countValue = 1;
      }
      else if (step <= 0)
      {
        _countValue = 0;
      }
      else
      {
        double steps = System.Math.Round((double)((max - min) / step));
        _countValue = (int)System.Math.Max(steps, 1d) + 1;
      }
    }

    /// <summary>
    /// Setter of the Step value: the ends stay, the count follows the new step within its bounds,
    /// and the stored step is the one that fits the ends with that count.
    /// </summary>
    private void SetStep(T value)
    {
      var oldCount = _countValue;

      _stepValue = value;
      AdjustStepAndCount();
      ReadjustCount(_count.Minimum, _count.Maximum, _count.Resolution);
      UpdateStep();

      if (_countValue != oldCount)
      {
        _count.NotifyValuePropertyChanged();
      }
    }
  }
}
