/*
 * Incrementer that steps through a fixed set of increments, held as a choice property whose
 * selection is the current increment. The increments have duplicates removed, must be non-empty
 * and numeric, and are stored in an observable list that the choice value reads its available
 * values from. SetIncrements later replaces that list's contents in place. Resolution is not
 * handled here.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Value.Presentation
{
    public class PredefinedStrategy<T> : BaseIncrementerStrategy<T>, IIncrementer<T>, IDisposable where T : IComparable
    {
        private LocalObservableList<T> _incrementsList;

        public PredefinedStrategy(IEnumerable<T> increments, INotificationLock notificationLock)
        {
            // A null sequence makes Distinct throw ArgumentNullException before ValidateIncrements
            // runs; the same holds for SetIncrements.
            Initialize(increments.Distinct(), notificationLock);
        }

        public IChoiceProperty<T> Increments => _increments;

        public T Resolution
        {
            get => throw new Exception("Resolution is not managed into Incrementer strategy anymore.");
            set { }
        }

        public bool IsCompatibleWithResolution(T resolution)
        {
            return IsCompatibleWithResolution(resolution, _increments.AvailableValues);
        }

        public void SetIncrements(IEnumerable<T> increments)
        {
            var validItems = increments.Distinct().ToList();
            // Validation runs before Swap, so a rejected set leaves the current increments
            // untouched.
            ValidateIncrements(validItems);
            _incrementsList.Swap(validItems);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _incrementsList?.Dispose();
                // Both fields are set to null, so a second Dispose does nothing and Increments
                // returns null afterwards.
                _increments?.Dispose();
                _incrementsList = null;
                _increments = null;
            }
        }

        private void Initialize(IEnumerable<T> increments, INotificationLock notificationLock)
        {
            var validItems = increments.Distinct().ToList();
            ValidateIncrements(validItems);
            _incrementsList = new LocalObservableList<T>(validItems, notificationLock);
            // The first distinct item becomes the initial selection. Distinct keeps the order of
            // first appearance, so increments {5, 1, 5, 10} give the list [5, 1, 10] with 5
            // selected.
            var incrementsValue = new ChoiceValue<T>(new LocalValueAccessor<T>(_incrementsList[0]),
                _incrementsList, new LocalValueAccessor<bool>(false), Net.Unit.UnitType.None, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), "Initialize")
                {
                    DebugName="IncrementsValue"
                },false, notificationLock);

            _increments = new ChoiceProperty<T>(incrementsValue, notificationLock);
        }

        #region private members

        private static void ValidateIncrements(IEnumerable<T> increments)
        {
            if (increments == null) throw new ArgumentNullException("increments");
            if (!increments.Any()) throw new ArgumentException("There must be at least one increment in collection of increments.");

            foreach (var increment in increments)
            {
                if (!increment.IsNumeric()) throw new ArgumentException("All increment values has to be numeric.");
            }
        }

        private static bool IsCompatibleWithResolution(T resolution, IEnumerable<T> increments)
        {
            // Each available increment is checked with Comparison.IsDivisibleBy(increment,
            // resolution); All returns true for an empty set.
            return increments.All(increment => Math.Comparison.IsDivisibleBy(increment, resolution));
        }
        #endregion
    }
}
