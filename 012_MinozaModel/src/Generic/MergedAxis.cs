/*
 * Combines any number of child axes that share one unit into a single discrete axis spanning from
 * the smallest child start to the largest child end. Add, Remove, Clear and Swap change the child
 * list and its event subscriptions and then recompute the span. A child's own Changed event also
 * triggers a recompute. UpdateValues pushes the new span into the inner DiscreteAxis and raises
 * Changed only when start or end has moved beyond approximate equality. Unit, extent, resolution,
 * count and value conversions are delegated to that inner axis, and cloning is refused.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Generic
{
    internal sealed class MergedAxis : IReadOnlyDiscreteAxis
    {
        private const double DefaultPosition = 0.0;
        
        /// <summary>
        /// Child axes in insertion order. Duplicates are allowed: adding one axis twice stores it
        /// twice and subscribes its handler twice, and Remove drops one occurrence and one
        /// subscription.
        /// </summary>
        private readonly List<IReadOnlyAxis> _axes = new List<IReadOnlyAxis>();
        private readonly DiscreteAxis _discreteAxis;

        public UnitType Unit => _discreteAxis.Unit;
        public double Start => _discreteAxis.Start;
        public double End => _discreteAxis.End;
        public double Range => _discreteAxis.Range;
        public double Resolution => _discreteAxis.Resolution;
        public int Count => _discreteAxis.Count;

        public event Action<object> Changed;

        /// <summary>
        /// Starts true to match the initial 0..0 span; it is only changed inside SetValues.
        /// </summary>
        public bool IsEmpty { get; private set; } = true;

        public MergedAxis(UnitType type)
        {
            // The inner axis fixes the unit that every added axis must match.
            _discreteAxis = new DiscreteAxis(type);
        }

        public IReadOnlyAxis CloneAxis()
        {
            throw new NotSupportedException("Cannot clone a merged axis");
        }

        public void Add(IReadOnlyAxis axis)
        {
            EnsureCanAdd(axis);

            _axes.Add(axis);
            Subscribe(axis);
            UpdateValues();
        }

        public bool Remove(IReadOnlyAxis axis)
        {
            if (!_axes.Remove(axis))
            {
                return false;
            }

            UnSubscribe(axis);
            UpdateValues();
            return true;
        }

        public void Dispose()
        {
            // Unlike Clear, no recompute or Changed event follows, so listeners keep the last
            // span.
            UnSubscribeAll();
            _axes.Clear();
        }

        public void Clear()
        {
            UnSubscribeAll();
            _axes.Clear();
            UpdateValues();
        }

        public void Swap(IEnumerable<IReadOnlyAxis> axes)
        {
            UnSubscribeAll();
            _axes.Clear();
            // The new list replaces the old one in a single step and is recomputed once, so at
            // most one Changed event follows, however many axes are passed.
            _axes.AddRange(axes);

            foreach (var axis in _axes)
            {
                Subscribe(axis);
            }

            UpdateValues();
        }

        public int ToInt(double value)
        {
            return _discreteAxis.ToInt(value);
        }

        public double ToDouble(int value)
        {
            return _discreteAxis.ToDouble(value);
        }

        public bool IsValueMatchResolution(double value)
        {
            return _discreteAxis.IsValueMatchResolution(value);
        }

        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            throw new NotSupportedException("Cannot clone a merged axis");
        }
        
        private void EnsureCanAdd(IReadOnlyAxis axis)
        {
            axis.ThrowIfNull(nameof(axis));

            EnsureAxisUnitMatchesOther(axis);
        }

        private void EnsureAxisUnitMatchesOther(IReadOnlyAxis axis)
        {
            if (axis.Unit != Unit)
            {
                throw new ArgumentException("Added axis unit type does not match other axes.");
            }
        }

        private void UpdateValues()
        {
            CalculateMinStartAndMaxEnd(out var start, out var end);
            SetValues(start, end);
        }

        private void SetValues(double start, double end)
        {
            // When neither end has moved, nothing is written and no event fires, so IsEmpty also
            // keeps its earlier value.
            if (AreAllEquals(start, end))
            {
                return;
            }

            // A span counts as empty when start and end are approximately equal, as with no
            // children or with only zero-length children at one position.
            IsEmpty = GetIsEmpty(start, end);
            _discreteAxis.ResizeEnd(start, end);
            RaiseChanged();
        }

        private bool AreAllEquals(double start, double end)
        {
            return Comparison.AreApproximatelyEqual(Start, start) && Comparison.AreApproximatelyEqual(End, end);
        }

        private void CalculateMinStartAndMaxEnd(out double start, out double end)
        {
            if (_axes.Count == 0)
            {
                // With no children the span collapses to DefaultPosition at both ends.
                CalculateNoChildrenStartAndEnd(out start, out end);
                return;
            }

            CalculateMinStartMaxEnd(_axes, out start, out end);
        }

        private void RaiseChanged()
        {
            Changed?.Invoke(this);
        }

        private void Subscribe(IReadOnlyAxis axis)
        {
            axis.Changed += OnChildAxisChanged;
        }

        private void UnSubscribeAll()
        {
            foreach (var axis in _axes)
            {
                UnSubscribe(axis);
            }
        }

        private void UnSubscribe(IReadOnlyAxis axis)
        {
            axis.Changed -= OnChildAxisChanged;
        }

        private void OnChildAxisChanged(object obj)
        {
            UpdateValues();
        }

        private static bool GetIsEmpty(double start, double end)
        {
            return Comparison.AreApproximatelyEqual(start, end);
        }

        private static void CalculateNoChildrenStartAndEnd(out double start, out double end)
        {
            start = DefaultPosition;
            end = DefaultPosition;
        }

        private static void CalculateMinStartMaxEnd(IEnumerable<IReadOnlyAxis> axes, out double start,
            out double end)
        {
            // The seeds are the opposite extremes, so the first axis sets both values. This method
            // runs only for a non-empty list, so the seeds never reach the result. Example:
            // children 2..10 and -3..5 give start -3 and end 10.
            start = double.MaxValue;
            end = double.MinValue;

            foreach (var axis in axes)
            {
                start = global::System.Math.Min(start, axis.Start);
                end = global::System.Math.Max(end, axis.End);
            }
        }
    }
}
