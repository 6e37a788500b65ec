/*
 * Mirrors the zoom factor, pan factor, zoomable flag and direction of one IAxisZoom into local
 * observable properties that can be mapped to an axis and later unmapped. MapAxis records the
 * identifier and the reference axis, copies the axis's current values and recomputes the zoomable
 * flag. It then subscribes to the axis, so later changes arrive through the Handle methods, which
 * clip each value and raise property change notifications. UnMap drops the reference and all
 * subscriptions, which forces the zoomable flag back to false and makes zoom and pan read-only. An
 * axis can be mapped only while unmapped, and Dispose unmaps before disposing the observer
 * composite.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class MappableAxis : IDisposable
    {
        /// <summary>
        /// Removal delegates for the plain event subscriptions made in AddObservers; UnMap runs
        /// each one and then empties the list, so a later MapAxis starts with none.
        /// </summary>
        private readonly List<Action> _unsubscribeActions = new List<Action>();

        /// <summary>
        /// Holds the pan-factor trigger created in AddObservers, which is tracked here instead of
        /// in _unsubscribeActions; UnMap clears it and Dispose disposes it.
        /// </summary>
        private readonly DisposableComposite _linkedAxisObservers;
        private readonly SimpleNumericProperty<double> _zoomFactorProperty;
        private readonly SimpleNumericProperty<double> _panFactorProperty;
        private readonly SimpleValueProperty<bool> _isAxisZoomableProperty;
        private readonly SimpleValueProperty<Direction> _directionProperty;


        /// <summary>
        /// Null while unmapped, and GetIdentifier throws in that state.
        /// </summary>
        private ZoomPanIdentifier? _identifier;
        /// <summary>
        /// Backing values read by the property getters; zoom stays within 1 to 10000 and pan within
        /// 0 to 1 because every write goes through the clipping setters.
        /// </summary>
        private double _zoomFactor = 1.0;
        private double _panFactor = 0.5; // center by default
        private Direction _directionValue;
        /// <summary>
        /// Drives the read-only state of the zoom and pan properties and changes only through
        /// SetZoomableState.
        /// </summary>
        private bool _isAxisZoomable;

        // Public properties

        public IAxisZoom RefereceAxisZoom { get; private set; }
        public INumericProperty<double> ZoomFactor { get { return _zoomFactorProperty; } }
        public INumericProperty<double> PanFactor { get { return _panFactorProperty; } }
        public IValueProperty<bool> IsAxisZoomable { get { return _isAxisZoomableProperty; } }
        public IValueProperty<Direction> Direction { get { return _directionProperty; } }

        /// <summary>
        /// Mapping state is decided by the reference axis alone; _identifier is set and cleared
        /// together with it.
        /// </summary>
        internal bool IsMapped { get { return RefereceAxisZoom != null; } }

        // Constructor
        public MappableAxis(Direction defaultDirection)
        {
            _linkedAxisObservers = new DisposableComposite();
            _zoomFactorProperty = CreateZoomFactorProperty();
            _panFactorProperty = CreatePanFactorProperty();
            _isAxisZoomableProperty = CreateIsAxisZoomableProperty();
            _directionProperty = CreateDirectionProperty(defaultDirection);
        }

        // Public Methods

        public ZoomPanIdentifier GetIdentifier()
        {
            if (_identifier == null)
                throw new InvalidOperationException("Cannot get unmapped identifier");

            return _identifier.Value;
        }

        /// <summary>
        /// Order matters: the reference is set before UpdateZoomableStatus, which reads it, and
        /// values are copied before observers are added, so the initial copy does not depend on
        /// events. When already mapped, EnsureUnmapped throws NotSupportedException and the current
        /// mapping is left untouched.
        /// </summary>
        public void MapAxis(ZoomPanIdentifier identifier, IAxisZoom axisZoom, Direction direction)
        {
            EnsureUnmapped();
            _identifier = identifier;
            RefereceAxisZoom = axisZoom;
            SynchronizeValues(axisZoom, direction);
            UpdateZoomableStatus();
            AddObservers(axisZoom);
        }

        /// <summary>
        /// Can be called while unmapped: the collections are then empty and the zoomable flag is
        /// already false, so nothing is notified.
        /// </summary>
        public void UnMap()
        {
            _identifier = null;
            RefereceAxisZoom = null;
            _linkedAxisObservers.Clear();
            foreach (var unsubscribeAction in _unsubscribeActions)
                unsubscribeAction();
            _unsubscribeActions.Clear();
            // With the reference cleared, IsZoomable returns false, so a previously zoomable axis
            // turns non-zoomable and zoom and pan raise read-only changes.
            UpdateZoomableStatus();
        }

        public void Dispose()
        {
            // UnMap runs first, so the composite is emptied before it is disposed.
            UnMap();
            _linkedAxisObservers.Dispose();
        }


        // Private Methods:

        private SimpleValueProperty<Direction> CreateDirectionProperty(Direction defaultDirection)
        {
            // Direction is always read-only to consumers and changes only through
            // UpdateAxisDirection when an axis is mapped.
            _directionValue = defaultDirection;
            Func<Direction> getter = () => _directionValue;
            Action<Direction> setter = (value) => _directionValue = value;
            Func<bool> isReadonly = () => true;
            return new SimpleValueProperty<Direction>(getter, setter, isReadonly);
        }

        private SimpleValueProperty<bool> CreateIsAxisZoomableProperty()
        {
            // The flag starts false, so zoom and pan begin read-only until a mapped axis reports
            // itself zoomable.
            _isAxisZoomable = false;
            Func<bool> getter = () => _isAxisZoomable;
            Action<bool> setter = (value) => _isAxisZoomable = value;
            Func<bool> isReadonly = () => true;
            return new SimpleValueProperty<bool>(getter, setter, isReadonly);
        }

        /// <summary>
        /// Pan ranges from 0 to 1 as its cold and hot values, the same bounds SetPanFactor clips
        /// to, and is read-only whenever the axis is not zoomable.
        /// </summary>
        private SimpleNumericProperty<double> CreatePanFactorProperty()
        {
            Func<double> getter = () => _panFactor;
            Action<double> setter = SetPanFactor;
            Func<double> getColdValue = () => 0;
            Func<double> getHotValue = () => 1;
            return new SimpleNumericProperty<double>(getter, setter, getColdValue, getHotValue, () => !_isAxisZoomable, DefaultUnitParameters.GetStandardParametersForUnusedCase());
        }

        /// <summary>
        /// Zoom ranges from 1 to 10000, the same bounds SetZoomFactor clips to.
        /// </summary>
        private SimpleNumericProperty<double> CreateZoomFactorProperty()
        {
            Func<double> getter = () => _zoomFactor;
            Action<double> setter = SetZoomFactor;
            Func<double> getColdValue = () => 1;
            Func<double> getHotValue = () => 10000; // Arbitrarily chosen 10000x max zoom
            return new SimpleNumericProperty<double>(getter, setter, getColdValue, getHotValue, () => !_isAxisZoomable, DefaultUnitParameters.GetStandardParametersForUnusedCase());
        }

        /// <summary>
        /// Setter handed to the property itself; it passes false, so no change notification is
        /// raised from here, unlike updates coming from the mapped axis.
        /// </summary>
        private void SetPanFactor(double panFactor)
        {
            SetPanFactor(panFactor, false);
        }

        private void SetZoomFactor(double zoomFactor)
        {
            SetZoomFactor(zoomFactor, false);
        }

        /// <summary>
        /// Clips to the range 0 to 1 and ignores values approximately equal to the stored one. For
        /// example, 1.3 is stored as 1, and a second write of 1 leaves both the state and the
        /// listeners untouched.
        /// </summary>
        private void SetPanFactor(double panFactor, bool raisePropertyChanged)
        {
            double clippedPanFactor = Clipping.Clip(panFactor, 0, 1);
            if (Comparison.AreApproximatelyEqual(_panFactor, clippedPanFactor))
                return;

            _panFactor = clippedPanFactor;

            if (raisePropertyChanged)
                _panFactorProperty.NotifyValuePropertyChanged();
        }

        private void SetZoomFactor(double zoomFactor, bool raisePropertyChanged)
        {
            // Example: 0.5 is clipped to 1 and 25000 to 10000; a result approximately equal to the
            // stored value returns early without notifying.
            double clippedZoomFactor = Clipping.Clip(zoomFactor, 1, 10000);
            if (Comparison.AreApproximatelyEqual(_zoomFactor, clippedZoomFactor))
                return;

            _zoomFactor = clippedZoomFactor;

            if (raisePropertyChanged)
                _zoomFactorProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Used for values that come from the mapped axis, so listeners of the local property are
        /// notified.
        /// </summary>
        private void UpdateZoomFactor(double zoomFactor)
        {
            SetZoomFactor(zoomFactor, true);
        }

        private void UpdatePanFactor(double panFactor)
        {
            SetPanFactor(panFactor, true);
        }

        private void UpdateAxisDirection(Direction direction)
        {
            // Notifies even when the direction is unchanged.
            _directionValue = direction;
            _directionProperty.NotifyValuePropertyChanged();
        }

        private void HandleAxisZoomFactorChange()
        {
            // Does nothing when unmapped; unlike pan, the new zoom value is read from the
            // reference axis rather than passed in.
            if (RefereceAxisZoom == null)
                return;
            UpdateZoomFactor(RefereceAxisZoom.ZoomFactor);
        }

        private void HandleAxisPanFactorChange(double panFactor)
        {
            UpdatePanFactor(panFactor);
        }

        /// <summary>
        /// The event carries no value, so the flag is recomputed from the reference axis.
        /// </summary>
        private void HandleAxisIsZoomableChange()
        {
            UpdateZoomableStatus();
        }

        private void AddObservers(IAxisZoom axisZoom)
        {
            // Each plain event subscription is paired with a removal delegate, while the pan
            // factor is watched through a trigger on the PanFactor property kept in the composite.
            axisZoom.ZoomFactorChanged += HandleAxisZoomFactorChange;
            _unsubscribeActions.Add(() => axisZoom.ZoomFactorChanged -= HandleAxisZoomFactorChange);
            _linkedAxisObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(axisZoom.PanFactor, HandleAxisPanFactorChange));
            axisZoom.IsZoomableChanged += HandleAxisIsZoomableChange;
            _unsubscribeActions.Add(() => axisZoom.IsZoomableChanged -= HandleAxisIsZoomableChange);
        }

        private void EnsureUnmapped()
        {
            if (RefereceAxisZoom != null)
                throw new NotSupportedException("Cannot map twice the same orientation.");
        }

        /// <summary>
        /// An unmapped axis is never zoomable.
        /// </summary>
        private bool IsZoomable()
        {
            if (RefereceAxisZoom == null)
                return false;

            return RefereceAxisZoom.IsZoomable;
        }

        private void UpdateZoomableStatus()
        {
            bool isZoomable = IsZoomable();
            SetZoomableState(isZoomable);
        }

        private void SetZoomableState(bool isZoomable)
        {
            // Notifies only on a real change; because the isReadonly delegates of zoom and pan
            // read this flag, their read-only changes are raised too.
            if (_isAxisZoomable == isZoomable)
                return;

            _isAxisZoomable = isZoomable;
            _isAxisZoomableProperty.NotifyValuePropertyChanged();
            _zoomFactorProperty.NotifyIsReadonlyPropertyChanged();
            _panFactorProperty.NotifyIsReadonlyPropertyChanged();
        }

        private void SynchronizeValues(IAxisZoom axisZoom, Direction direction)
        {
            // Uses the notifying updates, so listeners see the axis values as soon as mapping
            // happens; values already equal after clipping raise nothing.
            UpdateZoomFactor(axisZoom.ZoomFactor);
            UpdatePanFactor(axisZoom.PanFactor.Value);
            UpdateAxisDirection(direction);
        }
    }
}
