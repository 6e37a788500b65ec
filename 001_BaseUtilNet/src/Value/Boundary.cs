using System;
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Boundary abstract.
    /// </summary>
    /// <typeparam name="T">Type of boundary</typeparam>
    public abstract class Boundary<T> : IDisposable where T : IComparable
    {
        /// <summary>
        /// Groups the values of limits to minimum and maximum.
        /// 
        /// this type should be constructed via Boundary
        /// </summary>
        public class BoundaryValues : IEnumerable<T>
        {
            private T _minimum;
            private T _maximum;

            public bool IsMinimumValid { get; private set; }
            public T Minimum
            {
                get { return _minimum; }
                set
                {
                    // Validity is recomputed on every set, so a side holding the type's unlimited
                    // marker is treated as absent.
                    IsMinimumValid = !NumericHelper.IsMinimumUnlimited(value);
                    _minimum = value;
                }
            }

            public bool IsMaximumValid { get; private set; }
            public T Maximum
            {
                get { return _maximum; }
                set
                {
                    IsMaximumValid = !NumericHelper.IsMaximumUnlimited(value);
                    _maximum = value;
                }
            }

            /// <summary>
            /// Yields only the sides that are not unlimited: zero, one or two values.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                if (IsMinimumValid)
                    yield return _minimum;

                if (IsMaximumValid)
                    yield return _maximum;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private readonly NotificationLock _notificationLock;
        private readonly LockableEventHandler _minimumChangedHandler;
        private readonly LockableEventHandler _maximumChangedHandler;

        /// <summary>
        /// Minimum allowed value of this instance. This value is inclusive.
        /// </summary>
        public abstract T Minimum { get; set; }

        /// <summary>
        /// Maximum allowed value of this instance
        /// </summary>
        public abstract T Maximum { get; set; }

        #region events

        /// <summary>
        /// Raised if minimum has changed.
        /// </summary>
        public event EventHandler MinimumChanged
        {
            add { _minimumChangedHandler.LockableEvent += value; }
            remove { _minimumChangedHandler.LockableEvent -= value; }
        }

        /// <summary>
        /// Raised if maximum has changed.
        /// </summary>
        public event EventHandler MaximumChanged
        {
            add { _maximumChangedHandler.LockableEvent += value; }
            remove { _maximumChangedHandler.LockableEvent -= value; }
        }
        #endregion events

        #region methods

        /// <summary>
        /// Validates value.
        /// </summary>
        /// <param name="boundaryValues"></param>
        /// <param name="value"></param>
        public abstract void ValidateValue(BoundaryValues boundaryValues, T value);

        /// <summary>
        /// Checks whether a value is valid within the current boundaries.
        /// </summary>
        /// <param name="boundaryValues"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public abstract bool IsValueValid(BoundaryValues boundaryValues, T value);

        /// <summary>
        /// Throws ArgumentException if value is not valid or attempts to set it to UnlimitedValues.
        /// </summary>
        public abstract void ValidateConstruction(T boundary);

        /// <summary>
        /// Throws ArgumentException if value is not valid or attempts to set it to Minvalue.
        /// </summary>
        /// <param name="boundary"></param>
        public abstract void ValidateBoundarySetterParameter(T boundary);

        /// <summary>
        /// Gets the adjusted value based on limits minimum/maximum.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="boundary"></param>
        /// <param name="minimumAdjusted"></param>
        /// <param name="maximumAdjusted"></param>
        /// <returns></returns>
        public abstract T GetAdjustedValue(T value, BoundaryValues boundary, out bool minimumAdjusted, out bool maximumAdjusted);

        /// <summary>
        /// Sets the boundaries of this instance.
        /// </summary>
        public abstract void SetBoundaries(T minimum, T maximum);

        /// <summary>
        ///  Returns the adjusted value based on the current limits.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minimumAdjusted"></param>
        /// <param name="maximumAdjusted"></param>
        /// <returns></returns>
        public virtual T GetAdjustedValue(T value, out bool minimumAdjusted, out bool maximumAdjusted)
        {
            // Works on a snapshot so the minimum and maximum used are read together, even if
            // delegated limits change during the call.
            return GetAdjustedValue(value, GetLimitsValueCopy(), out minimumAdjusted, out maximumAdjusted);
        }

        /// <summary>
        /// Gets copy of boundary.
        /// </summary>
        /// <returns></returns>
        public BoundaryValues GetLimitsValueCopy()
        {
            // Setting the properties runs the unlimited checks, so the copy's validity flags match
            // the values copied.
            return new BoundaryValues()
            {
                Minimum = Minimum,
                Maximum = Maximum
            };
        }

        /// <summary>
        /// Cleanup resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The lock and both handlers are owned here and disposed together; Dispose(false)
                // releases nothing.
                _notificationLock.Dispose();
                _minimumChangedHandler.Dispose();
                _maximumChangedHandler.Dispose();
            }
        }

        #endregion methods

        public void ValidateValue(T value)
        {
            ValidateValue(GetLimitsValueCopy(), value);
        }

        public bool IsValueValid(T value)
        {
            return IsValueValid(GetLimitsValueCopy(), value);
        }

        protected Boundary()
        {
            // One lock is shared by both handlers, so a single locked scope holds back both
            // MinimumChanged and MaximumChanged.
            _notificationLock = new NotificationLock(null);
            _minimumChangedHandler = new LockableEventHandler(this, _notificationLock);
            _maximumChangedHandler = new LockableEventHandler(this, _notificationLock);
        }

        public IDisposable GetLockedScope()
        {
            return _notificationLock.GetLockedScope();
        }

        public void RaiseMinimumChanged()
        {
            _minimumChangedHandler.RaiseEvent();
        }

        public void RaiseMaximumChanged()
        {
            _maximumChangedHandler.RaiseEvent();
        }
    }
}
