using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using JetBrains.Annotations;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Deprecated!!! Use PredefinedStrategy instead.
    /// </summary>
    [Obsolete("Use PredefinedStrategy instead.")]
    public class RatioStrategy<[BaseUtil.Net.Attributes.OnlyContainsReadOnly] T>
        : BaseIncrementerStrategy<T>, IIncrementer<T>, IDisposable where T : IComparable
    {
        #region Fields
        /// <summary>
        /// Each increment is one factor multiplied by this resolution. For example, resolution 0.1
        /// with factors {1, 2, 5} gives increments {0.1, 0.2, 0.5}.
        /// </summary>
        private T _resolution;
        /// <summary>
        /// The sequence is kept by reference and is enumerated again on every recalculation.
        /// </summary>
        private IEnumerable<T> _factors;

        [NotNull]
        private readonly INotificationLock _notificationLock;
        [NotNull]
        private readonly LocalObservableList<T> _observableIncrements;
        #endregion //Fields

        #region IIncrementer
        /// <summary>
        /// Gets or sets the factors used to calculate the increments.
        /// </summary>
        /// <value>
        /// The factors.
        /// </value>
        [NotNull]
        [ItemNotNull]
        public IEnumerable<T> Factors
        {
            get { return _factors; }
            set
            {
                // Validation comes first, so null, empty or non-positive factors throw even when
                // they would compare equal.
                ValidateFactors(value);

                // An equal sequence returns early, so the increment list is not swapped and raises
                // no change.
                if (_factors != null && value.SequenceEqual(_factors))
                    return;

                _factors = value;
                // Recalculates the increments with the current resolution.
                CalculateIncrement();
            }
        }

        /// <summary>
        /// Gets the increments.
        /// </summary>
        /// <value>
        /// The increments.
        /// </value>
        [NotNull]
        public IChoiceProperty<T> Increments => _increments;

        /// <summary>
        /// Gets or sets the resolution.
        /// </summary>
        /// <value>
        /// The resolution.
        /// </value>
        [PublicAPI, NotNull]
        public T Resolution
        {
            get { return _resolution; }
            set
            {
                // Invalid values throw inside the check. A value equal to the current resolution
                // returns without recalculating.
                if (!IsResolutionValid(value))
                    return;

                _resolution = value;
                CalculateIncrement();
            }
        }
        #endregion //IIncrementer

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RatioStrategy{T}"/> class.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <param name="factors">The factors.</param>
        /// <param name="notificationLock">The notification lock.</param>
        public RatioStrategy(T resolution, IEnumerable<T> factors, INotificationLock notificationLock)
        {
            // Both arguments are validated before any field is assigned, so a failed constructor
            // leaves no partly built state.
            ValidateResolution(resolution);
            ValidateFactors(factors);

            _resolution = resolution;
            _factors = factors;
            _notificationLock = notificationLock;
            _observableIncrements = new LocalObservableList<T>(null);
            // Must run before the next line, which reads element 0. Validation guarantees at least
            // one factor, so that element exists.
            CalculateIncrement();
            // The first increment becomes the initially selected value.
            var resultAccessor = new LocalValueAccessor<T>(_observableIncrements[0]);
            var incrementProperty = new ChoiceValue<T>(resultAccessor, _observableIncrements, new LocalValueAccessor<bool>(false), UnitType.None,
                new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext())
                {
                    DebugName = "IncrementsChoiceValue"
                }, false, _notificationLock);
            _increments = new ChoiceProperty<T>(incrementProperty, _notificationLock);
        }
        #endregion //Constructors

        #region Resolution
        /// <summary>
        /// Determines whether the specified resolution is compatible with the ratio factors.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <returns>
        ///         <c>true</c> if the specified resolution is compatible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCompatibleWithResolution(T resolution)
        {
            return ResolutionHelper.IsResolutionLimitValid(resolution);
        }

        /// <summary>
        /// Validates the specified resolution.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <exception cref="ArgumentException">Invalid resolution</exception>
        public void ValidateResolution(T resolution)
        {
            if (!IsCompatibleWithResolution(resolution))
                throw new ArgumentException("Invalid resolution");
        }
        #endregion //Resolution

        #region Factors
        /// <summary>
        /// Validates the factors.
        /// </summary>
        /// <param name="factors">The factors.</param>
        /// <exception cref="ArgumentException">Factors should not be null or empty</exception>
        /// <exception cref="ArgumentException">All factors must be positive non null.</exception>
        public static void ValidateFactors(IEnumerable<T> factors)
        {
            if (factors == null)
                throw new ArgumentNullException(nameof(factors));
            if (!factors.Any())
                throw new ArgumentException("Factors should not be null or empty");
            // Zero counts as invalid here, so every increment ends up strictly positive whenever
            // the resolution is.
            if (factors.Any(factor => Math.Comparison.IsSmallerThanOrEqual(factor, 0)))
                throw new ArgumentException("All factors must be positive non null.");
        }
        #endregion //Factors

        #region IDisposable
        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">Whether or not the disposal should be executed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the increment list is disposed. The notification lock was passed in and is
                // not disposed here.
                _observableIncrements?.Dispose();
            }
        }
        #endregion //IDisposable

        #region Private methods
        private bool IsResolutionValid(T resolution)
        {
            ValidateResolution(resolution);
            // Returns true only for a valid resolution that differs from the current one, which is
            // why setting the same value does not recalculate.
            return _resolution.CompareTo(resolution) != 0;
        }

        private void CalculateIncrement()
        {
            // Increments keep the order of the factors.
            var list = new List<T>(Factors.Select(factor => GenericOperations<T>.GenericProduct(factor, _resolution)));

            // Replaces the whole list in one step instead of clearing it and adding items one by
            // one.
            _observableIncrements.Swap(list);
        }
        #endregion //Private methods
    }
}
