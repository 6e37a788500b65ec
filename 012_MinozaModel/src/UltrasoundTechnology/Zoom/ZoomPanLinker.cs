/*
 * Presents a list of IZoomPan children as one zoom-and-pan value and keeps the children in step.
 * Reads come from the first child, with defaults of not zoomable, zoom 1 and pan 0.5 while the
 * list is empty. Writes go to every child. A child must equal the first child to be added. From
 * then on, an observer watches its zoom and pan events and throws if either changes outside a
 * linker write. Each write opens a linking scope that tells all observers the change is expected.
 * The linker raises its own events by comparing its value before and after the operation.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Diagnostic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal sealed class ZoomPanLinker : IZoomPanLinker
    {
        /// <summary>
        /// Children that have been added to <see cref="_zoomPanItems"/> cannot change their
        /// <see cref="IZoomPan.ZoomFactor"/> or <see cref="IZoomPan.PanFactor"/> outside the linker setters
        /// </summary>
        private sealed class ChildObserverCollection
            : IDisposable
        {
            #region ChildObserver

            /// <summary>
            /// Watches one child's ZoomFactorChanged and PanFactor.ValueChanged events and rejects
            /// any change made while IsLinkerChangingChildren is false.
            /// </summary>
            private sealed class ChildObserver
                : IDisposable
            {
                private IZoomPan _child;
                /// <summary>
                /// Set for all observers at once by the collection's linking scope, not by the
                /// observer itself.
                /// </summary>
                public bool IsLinkerChangingChildren { get; set; }
                public IZoomPan Child => _child;


                public ChildObserver(IZoomPan child)
                {
                    _child = child;
                    Subscribe();
                }

                public void Dispose()
                {
                    // A null child marks an observer as already disposed, so repeated Dispose
                    // calls return early.
                    if (_child == null)
                    {
                        return;
                    }

                    Unsubscribe();
                    _child = null;
                }

                private void Subscribe()
                {
                    _child.ZoomFactorChanged += OnZoomFactorChanged;
                    _child.PanFactor.ValueChanged += OnPanFactorChanged;
                }

                private void Unsubscribe()
                {
                    _child.ZoomFactorChanged -= OnZoomFactorChanged;
                    _child.PanFactor.ValueChanged -= OnPanFactorChanged;
                }

                private void OnZoomFactorChanged()
                {
                    EnsureChangedInsideLinkerScope(nameof(IZoomPan.ZoomFactor));
                }

                private void OnPanFactorChanged(object sender, EventArgs e)
                {
                    EnsureChangedInsideLinkerScope(nameof(IZoomPan.PanFactor));
                }

                private void EnsureChangedInsideLinkerScope(string factorName)
                {
                    if (IsLinkerChangingChildren)
                    {
                        return;
                    }
                    // Thrown from inside the child's event, so the exception reaches whoever
                    // changed the child. By then the child has already stored the new value, as
                    // ZoomPan does before raising ZoomFactorChanged.
                    throw new NotSupportedException($"Cannot change linked {nameof(IZoomPan)}.{factorName} outside one of the " +
                                                    $"{nameof(IZoomPanLinker)} setter");
                }
            }

            #endregion ChildObserver

            /// <summary>
            /// One observer per linked child, added in the same order as the linker's item list.
            /// </summary>
            private readonly List<ChildObserver> _observers;
            private bool _isLinking;

            public ChildObserverCollection()
            {
                _observers = new List<ChildObserver>();
            }

            public void Add(IZoomPan zoomPan)
            {
                // The observer subscribes in its constructor, so the child is watched from this
                // call on.
                var observer = new ChildObserver(zoomPan);
                _observers.Add(observer);
            }

            public void Remove(IZoomPan zoomPan)
            {
                // A child with no observer is ignored. A known child is unsubscribed before its
                // observer leaves the list.
                ChildObserver observer = FindMatching(zoomPan);
                if (observer == null)
                {
                    return;
                }

                observer.Dispose();
                _observers.Remove(observer);
            }

            public void Clear()
            {
                foreach (ChildObserver observer in _observers)
                {
                    observer.Dispose();
                }
                _observers.Clear();
            }

            public void Dispose()
            {
                Clear();
            }

            public IDisposable GetLinkingStatusScope()
            {
                SetLinkingStatus(true);
                // The returned disposer clears the flag on every observer, whether or not other
                // scopes are still open, because scopes are not counted.
                return new DelegatedDisposer(() => SetLinkingStatus(false));
            }

            private void SetLinkingStatus(bool status)
            {
                _isLinking = status;
                foreach (ChildObserver observer in _observers)
                {
                    // Only observers that exist when the scope opens or closes are updated.
                    observer.IsLinkerChangingChildren = status;
                }
            }

            private ChildObserver FindMatching(IZoomPan zoomPan)
            {
                // Matched by reference, because equal but distinct children are separate entries.
                List<ChildObserver> result = _observers.Where(x => ReferenceEquals(zoomPan, x.Child))
                                                       .ToList();

                if (!result.Any())
                {
                    return null;
                }

                //Assume there is no duplicate in the collection.
                return result.First();
            }
        }

        /// <summary>
        /// Read-only from outside. Its value comes from GetPanFactor, so it reports the first
        /// child's pan, or 0.5 when there are no children.
        /// </summary>
        private readonly BoundedValue<double> _panFactor;
        /// <summary>
        /// The linked children. The first element is the source for every read of zoom, pan and
        /// zoomable.
        /// </summary>
        private readonly List<IZoomPan> _zoomPanItems;
        private readonly ChildObserverCollection _childrenObservers;

        #region IZoomPan

        public event Action IsZoomableChanged;
        public event Action ZoomFactorChanged;

        public bool IsZoomable
        {
            get => GetIsZoomable();
            set
            {
            }
        }

        /// <inheritdoc />
        public double ZoomFactor
        {
            get => GetZoomFactor();
            set
            {
            }
        }

        public IBoundedValue<double> PanFactor => _panFactor;

        #endregion IZoomPan

        #region IZoomPanLinker

        public bool IsEmpty => _zoomPanItems.Count == 0;
        /// <summary>
        /// Enumerable.First throws on an empty list, so every use of this property is guarded by
        /// IsEmpty.
        /// </summary>
        private IZoomPan First => _zoomPanItems.First();

        #endregion IZoomPanLinker

        public ZoomPanLinker()
        {
            _zoomPanItems = new List<IZoomPan>();
            _childrenObservers = new ChildObserverCollection();

            BoundedValueBuilder<double> builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
            _panFactor = builder.Reset()
                                .SetFullBoundary(0, 1)
                                .SetReadOnly(true)
                                .SetValue(GetPanFactor)
                                .BuildResult(nameof(PanFactor));
        }

        #region IZoomPanLinker

        /// <inheritdoc />
        public void Add(IZoomPan zoomPan)
        {
            EnsureAddable(zoomPan);

            // All three before-values are taken before insertion so that the events below reflect
            // what the add changed.
            bool beforeIsZoomable = GetIsZoomable();
            bool shouldChangeZoomFactor = !AreZoomFactorEqual(zoomPan.ZoomFactor);
            // Example: an empty linker reports zoom 1 and pan 0.5. Adding a zoomable child at zoom
            // 3 and pan 0.2 therefore raises IsZoomableChanged, ZoomFactorChanged and a pan
            // notification. Once a child is present, EnsureAddable has already required each new
            // child to equal the first.
            bool shouldChangePanFactor = !ArePanFactorEqual(zoomPan.PanFactor.Value);

            _zoomPanItems.Add(zoomPan);
            _childrenObservers.Add(zoomPan);

            if (beforeIsZoomable != GetIsZoomable())
            {
                IsZoomableChanged?.Invoke();
            }
            if (shouldChangeZoomFactor)
            {
                ZoomFactorChanged?.Invoke();
            }
            if (shouldChangePanFactor)
            {
                _panFactor.NotifyValuePropertyChanged();
            }
        }

        /// <inheritdoc />
        public void Remove(IZoomPan zoomPan)
        {
            bool beforeIsZoomable = GetIsZoomable();
            // The before-values are compared with the empty-linker defaults rather than with what
            // remains after removal. So the events fire whenever the current zoom differs from 1
            // or the current pan differs from 0.5.
            bool shouldChangeZoomFactor = !Comparison.AreApproximatelyEqual(1d, GetZoomFactor());
            bool shouldChangePanFactor = !Comparison.AreApproximatelyEqual(0.5, GetPanFactor());

            // Removes by reference. The child's observer is disposed next, so the child can again
            // change without throwing.
            _zoomPanItems.RemoveAll(zp => ReferenceEquals(zp, zoomPan));
            _childrenObservers.Remove(zoomPan);

            if (beforeIsZoomable != GetIsZoomable())
            {
                IsZoomableChanged?.Invoke();
            }
            if (shouldChangeZoomFactor)
            {
                ZoomFactorChanged?.Invoke();
            }
            if (shouldChangePanFactor)
            {
                _panFactor.NotifyValuePropertyChanged();
            }
        }

        /// <inheritdoc />
        public void Clear()
        {
            bool beforeIsZoomable = GetIsZoomable();
            bool shouldChangeZoomFactor = !Comparison.AreApproximatelyEqual(1d, GetZoomFactor());
            bool shouldChangePanFactor = !Comparison.AreApproximatelyEqual(0.5, GetPanFactor());

            // Clears without raising events of its own, so this method raises them once, based on
            // the values taken above.
            ClearNoRaise();

            if (beforeIsZoomable != GetIsZoomable())
            {
                IsZoomableChanged?.Invoke();
            }
            if (shouldChangeZoomFactor)
            {
                ZoomFactorChanged?.Invoke();
            }
            if (shouldChangePanFactor)
            {
                _panFactor.NotifyValuePropertyChanged();
            }
        }

        public void SetZoomFactor(double factor)
        {
            // An empty linker or a non-zoomable first child makes each setter a silent no-op.
            if (!GetIsZoomable())
            {
                return;
            }

            // The scope lets each child's change events pass its observer without throwing. The
            // using block clears the flag again even if a child throws.
            using (_childrenObservers.GetLinkingStatusScope())
            {
                // Example: with current zoom 1 and a request of 2, the flag is set, every child is
                // set to 2, and ZoomFactorChanged is raised once for the linker.
                bool shouldChange = !AreZoomFactorEqual(factor);
                SetZoomFactorToChildren(factor);
                if (shouldChange)
                {
                    ZoomFactorChanged?.Invoke();
                }
            }
        }

        public void SetPanFactor(double factor)
        {
            if (!GetIsZoomable())
            {
                return;
            }

            using (_childrenObservers.GetLinkingStatusScope())
            {
                bool shouldChange = !ArePanFactorEqual(factor);
                SetPanFactorToChildren(factor);
                if (shouldChange)
                {
                    _panFactor.NotifyValuePropertyChanged();
                }
            }
        }

        public void SetZoomAndPanFactors(double zoomFactor, double panFactor)
        {
            if (!GetIsZoomable())
            {
                return;
            }

            using (_childrenObservers.GetLinkingStatusScope())
            {
                bool shouldChangeZoomFactor = !AreZoomFactorEqual(zoomFactor);
                // Both flags are read before the children change, because afterwards the first
                // child already holds the new values.
                bool shouldChangePanFactor = !ArePanFactorEqual(panFactor);

                SetZoomAndPanFactorToChildren(zoomFactor, panFactor);

                if (shouldChangeZoomFactor)
                {
                    ZoomFactorChanged?.Invoke();
                }
                if (shouldChangePanFactor)
                {
                    _panFactor.NotifyValuePropertyChanged();
                }
            }
        }

        public void Reset()
        {
            if (!GetIsZoomable())
            {
                return;
            }

            using (_childrenObservers.GetLinkingStatusScope())
            {
                bool shouldChangeZoomFactor = !AreZoomFactorEqual(1d);
                bool shouldChangePanFactor = !ArePanFactorEqual(0.5);

                // Each child resets itself to zoom 1 and pan 0.5 inside the scope.
                ResetChildren();

                if (shouldChangeZoomFactor)
                {
                    ZoomFactorChanged?.Invoke();
                }
                if (shouldChangePanFactor)
                {
                    _panFactor.NotifyValuePropertyChanged();
                }
            }
        }

        #endregion IZoomPanLinker

        #region IReadOnlyZoomPan

        public void CopyFrom(IReadOnlyZoomPan other)
        {
            other.ThrowIfNull(nameof(other));
            if (!GetIsZoomable())
            {
                return;
            }
            // Factors are copied while this linker is still zoomable. Setting the zoomable flag
            // first would make SetZoomAndPanFactors return early whenever the source is not
            // zoomable.
            SetZoomAndPanFactors(other.ZoomFactor, other.PanFactor.Value);
            SetZoomable(other.IsZoomable);
        }

        public bool IsZoomed()
        {
            // Delegates to the first child, so an empty linker is never zoomed.
            return !IsEmpty
                   && First.IsZoomed();
        }

        #endregion IReadOnlyZoomPan

        #region IEquatable<IZoomPan>

        public bool Equals(IReadOnlyZoomPan other)
        {
            if (other == null)
            {
                return false;
            }

            // Compares the linked values, so a single ZoomPan equal to the first child also equals
            // the linker.
            return (GetIsZoomable() == other.IsZoomable)
                   && AreZoomFactorEqual(other.ZoomFactor)
                   && ArePanFactorEqual(other.PanFactor.Value);
        }

        public override int GetHashCode()
        {
            // Hashes the linked values exactly, through an anonymous type.
            return new
            {
                ZoomFactor = GetZoomFactor(),
                PanFactor = GetPanFactor(),
                IsZoomable = GetIsZoomable()
            }.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IReadOnlyZoomPan);
        }

        #endregion IEquatable<IZoomPan>

        public void Dispose()
        {
            // Drops children and observers without raising any linker event.
            ClearNoRaise();
        }

        public void SetZoomable(bool status)
        {
            bool wasZoomable = GetIsZoomable();

            // Runs outside a linking scope. The ZoomPan.SetZoomable shown here raises only
            // IsZoomableChanged, which the observers do not watch.
            foreach (IZoomPan zoomPanItem in _zoomPanItems)
            {
                zoomPanItem.SetZoomable(status);
            }

            // Raised once for the linker, based on the first child's flag before and after.
            if (wasZoomable != GetIsZoomable())
            {
                IsZoomableChanged?.Invoke();
            }
        }

        private bool AreZoomFactorEqual(double factor)
        {
            return Comparison.AreApproximatelyEqual(GetZoomFactor(), factor);
        }

        private bool ArePanFactorEqual(double factor)
        {
            return Comparison.AreApproximatelyEqual(GetPanFactor(), factor);
        }

        private double GetZoomFactor()
        {
            // Example: with no children this returns 1. Otherwise it returns the first child's
            // zoom, which linker writes keep in step with the other children.
            return IsEmpty ? 1d : First.ZoomFactor;
        }

        private double GetPanFactor()
        {
            return IsEmpty ? 0.5 : First.PanFactor.Value;
        }

        private void EnsureAddable(IZoomPan zoomPan)
        {
            // Rejects null, the same instance twice, and any child whose zoomable flag, zoom or
            // pan differs from the first child's according to its Equals.
            zoomPan.ThrowIfNull(nameof(zoomPan));

            if (ContainsReference(zoomPan))
            {
                throw new ArgumentException("Cannot add twice the same instance.");
            }

            if (IsEmpty)
            {
                return;
            }

            // Example: a first child at zoom 2 and a new child at zoom 1 fail this check, so the
            // caller must bring the new child to zoom 2 before adding it.
            if (!First.Equals(zoomPan))
            {
                throw new ArgumentException("Added items must first be synchronized with others.");
            }
        }

        private bool ContainsReference(IZoomPan zoomPan)
        {
            foreach (IZoomPan item in _zoomPanItems)
            {
                if (ReferenceEquals(item, zoomPan))
                {
                    return true;
                }
            }
            return false;
        }

        private bool GetIsZoomable()
        {
            // An empty linker is never zoomable, which makes all setters no-ops until a child is
            // added.
            return !IsEmpty && First.IsZoomable;
        }

        private void SetZoomFactorToChildren(double factor)
        {
            // Each child applies its own checks and clipping to the value.
            foreach (IZoomPan zoomPan in _zoomPanItems)
            {
                zoomPan.SetZoomFactor(factor);
            }
        }

        private void SetPanFactorToChildren(double factor)
        {
            foreach (IZoomPan zoomPan in _zoomPanItems)
            {
                zoomPan.SetPanFactor(factor);
            }
        }

        private void SetZoomAndPanFactorToChildren(double zoomFactor, double panFactor)
        {
            foreach (IZoomPan zoomPan in _zoomPanItems)
            {
                zoomPan.SetZoomAndPanFactors(zoomFactor, panFactor);
            }
        }

        private void ResetChildren()
        {
            foreach (IZoomPan zoomPan in _zoomPanItems)
            {
                zoomPan.Reset();
            }
        }

        private void ClearNoRaise()
        {
            _zoomPanItems.Clear();
            // Clearing the observers disposes them, which unsubscribes from each child.
            _childrenObservers.Clear();
        }
    }
}
