/*
 * Models a closed interval whose lower and upper endpoints are each exposed as a BoundedValue
 * limited to the same outer range. The constructor orders that range, clamps the starting
 * endpoints into it, and then wraps the backing fields in delegated accessors. Writes made through
 * SetMinValue or SetMaxValue pass through the BoundedValue and reach SetMinimumValue or
 * SetMaximumValue. Those setters store the new value and then pull it back to the other endpoint
 * if the two have crossed.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using System;

namespace BaseUtil.Net.Interval
{
    public class ClosedInterval<T> : IClosedInterval<T> where T : IComparable
    {
        protected readonly INotificationLock _notificationLock;
        protected readonly BoundedValue<T> _minimum;
        protected readonly BoundedValue<T> _maximum;
        /// <summary>
        /// Backing store for the lower endpoint; Minimum reads and writes it only through the
        /// delegated accessor built in the constructor.
        /// </summary>
        protected T _minimumValue;
        public IBoundedValue<T> Minimum => _minimum;
        protected T _maximumValue;
        public IBoundedValue<T> Maximum => _maximum;

        /// <summary>
        /// The readonly flags and the unit apply to the endpoint wrappers, and both wrappers get
        /// the same range and the same notification lock.
        /// </summary>
        public ClosedInterval(T minimumValue, T maximumValue, T intervalMinimum, T intervalMaximum, INotificationLock notificationLock = null, UnitType unitType = UnitType.None, bool isMinimumReadonly = false, bool isMaximumReadonly = false)
        {
            _minimumValue = minimumValue;
            _maximumValue = maximumValue;
            _notificationLock = notificationLock;

            // The range must be ordered before clamping, because AdjustBetweenExtremumValue
            // assumes the lower bound is not above the upper one.
            AdjustIntervalExtremums(ref intervalMinimum, ref intervalMaximum);

            // For a range of 0..10 with min 7 and max 3, the minimum first drops to 3 and then
            // stays 3 after clamping.
            _minimumValue = AdjustBetweenExtremumValue(AdjustMinimum(_minimumValue, _maximumValue), intervalMinimum, intervalMaximum);
            _maximumValue = AdjustBetweenExtremumValue(maximumValue, intervalMinimum, intervalMaximum);

            var readOnlyMinimum = new LocalValueAccessor<bool>(isMinimumReadonly);
            // Writes go through SetMinimumValue, so the crossing rule also applies to values set
            // through the BoundedValue.
            var minimumValueAccessor = new DelegatedValueAccessor<T>(() => _minimumValue, SetMinimumValue);
            _minimum = new BoundedValue<T>(BoundaryFactory<T>.CreateAutomatic(intervalMinimum, intervalMaximum), new UnlimitedResolution<T>(), minimumValueAccessor, readOnlyMinimum, unitType, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), ".ctor") { DebugName = "Minimum" }, _notificationLock);

            var readOnlyMaximum = new LocalValueAccessor<bool>(isMaximumReadonly);
            var maximumValueAccessor = new DelegatedValueAccessor<T>(() => _maximumValue, SetMaximumValue);
            _maximum = new BoundedValue<T>(BoundaryFactory<T>.CreateAutomatic(intervalMinimum, intervalMaximum), new UnlimitedResolution<T>(), maximumValueAccessor, readOnlyMaximum, unitType, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), ".ctor") { DebugName = "Maximum" }, _notificationLock);
        }

        /// <summary>
        /// The readonly flags are not passed on, so the copy's endpoints are writable.
        /// </summary>
        public ClosedInterval(ClosedInterval<T> other) :
            this(other.Minimum.Value, other.Maximum.Value, other.Minimum.Minimum, other.Maximum.Maximum, other._notificationLock, other.Minimum.Unit)
        { }

        public virtual void SetMinValue(T value)
        {
            _minimum.SetValue(value);
        }

        public virtual void SetMaxValue(T value)
        {
            _maximum.SetValue(value);
        }

        /// <summary>
        /// With max 5, setting 8 stores 8 and then caps the minimum at 5; the maximum never moves.
        /// </summary>
        protected virtual void SetMinimumValue(T value)
        {
            _minimumValue = value;
            AdjustMinimum();
        }

        private void AdjustMaximum()
        {
            _maximumValue = AdjustMaximum(_minimumValue, _maximumValue);
        }

        private T AdjustMaximum(T minimumValue, T maximumValue)
        {
            if (minimumValue.CompareTo(maximumValue) > 0)
                maximumValue = minimumValue;
            return maximumValue;
        }

        /// <summary>
        /// With min 4, setting 1 raises the maximum to 4, leaving the minimum untouched.
        /// </summary>
        protected virtual void SetMaximumValue(T value)
        {
            _maximumValue = value;
            AdjustMaximum();
        }

        private void AdjustMinimum()
        {
            _minimumValue = AdjustMinimum(_minimumValue, _maximumValue);
        }

        private T AdjustMinimum(T minimumValue, T maximumValue)
        {
            if (maximumValue.CompareTo(minimumValue) < 0)
                minimumValue = maximumValue;
            return minimumValue;
        }

        /// <summary>
        /// For the range 0..10, -2 becomes 0, 12 becomes 10 and 6 is kept.
        /// </summary>
        private T AdjustBetweenExtremumValue(T value, T intervalMinimum, T intervalMaximum)
        {
            if (value.CompareTo(intervalMinimum) < 0)
                value = intervalMinimum;
            else if (value.CompareTo(intervalMaximum) > 0)
                value = intervalMaximum;
            return value;
        }

        private void AdjustIntervalExtremums(ref T intervalMinimum, ref T intervalMaximum)
        {
            if (intervalMinimum.CompareTo(intervalMaximum) > 0)
            {
                var swap = intervalMinimum;
                intervalMinimum = intervalMaximum;
                intervalMaximum = swap;
            }
        }
    }
}
