/*
 * Exposes the visible part of a reference axis as three numeric properties (zoom start, zoom end
 * and zoom center), computed from a zoom factor and pan factor that derived classes supply.
 * Getters turn the reference axis start and end plus the two factors into zoomed limits. Setters
 * clip the input, return early when nothing changes, require the reference to be zoomable, derive
 * a new zoom and pan factor and send them through the zoom command under the current identifier.
 * Change events from the reference zoom-pan refresh the properties' value and readonly state and
 * are re-raised. A unit change on the axis start rebuilds the unit parameters of all three
 * properties.
 */
using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using JetBrains.Annotations;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Axes
{
    /// <summary>
    /// Base class to implement a global axis zoom and pan. The derived class takes a reference axis and zoom and pan from a <see cref="IReadOnlyZoomPan"/>
    /// </summary>
    internal abstract class AxisZoomBase : IInternalAxisZoom
    {
        /// <summary>
        /// Supplies the start and end that zoom start, end and center are computed from and clipped
        /// to, and its start unit selects the unit parameters.
        /// </summary>
        [NotNull]
        private readonly IAxis _referenceAxis;

        /// <summary>
        /// Every zoom or pan change made here goes out through this command together with
        /// ZoomPanIdentifier; values are only read back through GetZoomFactor and GetPanFactor.
        /// </summary>
        [NotNull]
        private readonly IZoomCommand _zoomCommand;
        [NotNull]
        private readonly SimpleNumericProperty<double> _zoomStart;
        [NotNull]
        private readonly SimpleNumericProperty<double> _zoomEnd;
        [NotNull]
        private readonly SimpleNumericProperty<double> _zoomCenter;
        /// <summary>
        /// Owns the pan properties built by CreatePanFactorProperty and CreatePanPercentProperty,
        /// so Dispose releases them with this object.
        /// </summary>
        [NotNull]
        private readonly DisposableComposite _disposables = new DisposableComposite();

        /// <summary>
        /// Watches the Value of the current reference's PanFactor; it is replaced on each subscribe
        /// and disposed on unsubscribe.
        /// </summary>
        [CanBeNull]
        private PropertyChangeActionTrigger _panFactorObserver;
        
        #region Events

        /// <inheritdoc />
        /// <remarks>
        /// Raised from HandleIsZoomableChanged, so a handler follows the current reference after
        /// UpdateReferenceZoomPan.
        /// </remarks>
        public event Action IsZoomableChanged;

        /// <inheritdoc />
        public event Action ZoomFactorChanged;

        /// <inheritdoc />
        public event Action ZoomedInPercentChanged;

        #endregion

        #region Public properties
        
        /// <inheritdoc />
        public IValueProperty<bool> IsLockable { get; }

        /// <inheritdoc />
        public abstract double ZoomFactor { get;  set; }

        /// <inheritdoc />
        public abstract double ZoomedInPercent { get; set; }

        /// <inheritdoc />
        public bool IsZoomable
        {
            // Both directions go straight to the current reference, so after
            // UpdateReferenceZoomPan this reports and changes the new reference's state.
            get => ReferenceZoomPan.IsZoomable; // the readonly property must be equal
            set => ReferenceZoomPan.IsZoomable = value;
        }

        /// <inheritdoc />
        public INumericProperty<double> ZoomStart => _zoomStart;

        /// <inheritdoc />
        public INumericProperty<double> ZoomEnd => _zoomEnd;

        /// <inheritdoc />
        public INumericProperty<double> ZoomCenter => _zoomCenter;

        /// <inheritdoc />
        public abstract INumericProperty<double> PanFactor { get; }

        /// <inheritdoc />
        public abstract INumericProperty<double> PanPercent { get; }

        /// <inheritdoc />
        public IReadOnlyZoomPan ReferenceZoomPan { get; private set; }

        #endregion

        #region Ctor
        
        protected AxisZoomBase(
            [NotNull] IAxis referenceAxis, 
            [NotNull] IReadOnlyZoomPan referenceZoomPan,
            ZoomPanIdentifier zoomPanIdentifier,
            [NotNull] IZoomCommand zoomCommand)
        {
            _referenceAxis = referenceAxis ?? throw new ArgumentNullException(nameof(referenceAxis));
            ReferenceZoomPan = referenceZoomPan ?? throw new ArgumentNullException(nameof(referenceZoomPan));
            _zoomCommand = zoomCommand ?? throw new ArgumentNullException(nameof(zoomCommand));
            ZoomPanIdentifier = zoomPanIdentifier;

            // The unit parameters are built once and shared by the three properties, and
            // OnStartPropertyChanged rebuilds them later.
            IsLockable = CreateIsLockableProperty();

            var unitParameters = GetUnitParameters();
            _zoomStart = CreateZoomStartProperty(unitParameters);
            _zoomEnd = CreateZoomEndProperty(unitParameters);
            _zoomCenter = CreateZoomCenterProperty(unitParameters);

            // Subscription comes after the three properties are assigned, because the handlers
            // notify each of them.
            SubscribeToReferenceZoomPanEvents();

            _referenceAxis.Start.PropertyChanged += OnStartPropertyChanged;
        }

        private void OnStartPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the start's unit matters here; value changes reach the properties
            // through their own getters and bound lambdas.
            if(e.PropertyName != nameof(_referenceAxis.Start.Unit))
            {
                return;
            }

            UpdateUnitParameters();
        }

        #endregion

        #region Public functions
        
        /// <inheritdoc />
        public virtual void SetZoomPan(double zoomFactor, double panFactor)
        {
            // The zoomable check comes before validation, so a non-zoomable reference throws
            // InvalidOperationException whatever factors are passed.
            EnsureIsZoomable();
            ZoomPanUtils.EnsureZoomAndPanFactorAreValid(zoomFactor, panFactor);

            _zoomCommand.SetZoomAndPan(ZoomPanIdentifier, zoomFactor, panFactor);
        }

        /// <inheritdoc />
        public virtual void UpdateReferenceZoomPan(ZoomPanIdentifier zoomPanIdentifier, IReadOnlyZoomPan referenceZoomPan)
        {
            // Passing the same identifier and the same reference instance does nothing and raises
            // no events.
            if (ZoomPanIdentifier.Equals(zoomPanIdentifier) && ReferenceZoomPan == referenceZoomPan)
            {
                return;
            }

            // Unsubscribing reads ReferenceZoomPan, so it must run before the reference is
            // replaced or the old reference would keep these handlers.
            UnsubscribeFromReferenceZoomPanEvents();

            ZoomPanIdentifier = zoomPanIdentifier;
            ReferenceZoomPan = referenceZoomPan;

            SubscribeToReferenceZoomPanEvents();

            // Raised because the new reference may carry a different zoom factor, pan and zoomable state.
            HandleZoomFactorChanged();
            HandleIsZoomableChanged();
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Resetting also requires a zoomable reference; the reset itself is done by the
            // command for the current identifier.
            EnsureIsZoomable();
            _zoomCommand.ResetZoomAndPan(ZoomPanIdentifier);
        }

        #endregion
        
        #region Dispose
        
        private ZoomPanIdentifier ZoomPanIdentifier { get; set; }

        protected bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(disposing: true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls with disposing false, and every call after the first, return without detaching
            // anything again.
            if (!disposing || IsDisposed)
            {
                return;
            }

            _referenceAxis.Start.PropertyChanged -= OnStartPropertyChanged;
            _disposables.Dispose();
            UnsubscribeFromReferenceZoomPanEvents();
            IsDisposed = true;
        }

        #endregion

        /// <summary>
        /// Every setter in this class and in SetZoomPan and Reset calls this before sending a
        /// command, so a non-zoomable reference turns any real change into an exception.
        /// </summary>
        protected void EnsureIsZoomable()
        {
            if(!ReferenceZoomPan.IsZoomable)
            {
                throw new InvalidOperationException("Cannot change zoom or pan factor if not zoomable.");
            }
        }

        protected static double ConvertToZoomedInPercent(double zoom)
        {
            // Turns a zoom factor into the share of the axis hidden; zoom 1 gives 0, zoom 2 gives
            // (1 - 0.5) * 100 = 50, zoom 4 gives 75.
            return (1.0 - 1.0/zoom)*100;
        }

        protected static double ConvertBackFromZoomPercent(double zoomPercent)
        {
            // Inverse of ConvertToZoomedInPercent: 50 gives 1 / (1 - 0.5) = 2. At 100 percent the
            // formula would divide by zero, so a value within 0.000001 of 100 returns 100.0
            // instead.
            return Math.Abs(zoomPercent - 100) < 0.000001 ? 100.0 : 1.0/(1.0 - zoomPercent/100);
        }

        [NotNull]
        protected NumericProperty<double> CreatePanFactorProperty(
            IBoundedValue<double> panFactorBoundedValue)
        {
            // Read-only view of the pan factor bounded value with no unit conversion; it is added
            // to _disposables and released in Dispose.
            var panFactorProperty = PropertyBuilderPool.Instance
                        .GetNumericPropertyBuilderInstance<double>(null, nameof(CreatePanFactorProperty))
                        .SetSourceValue(panFactorBoundedValue)
                        .SetReadonly(true)
                        .BuildResult(nameof(PanFactor));

            _disposables.Add(panFactorProperty);

            return panFactorProperty;
        }

        [NotNull]
        protected NumericProperty<double> CreatePanPercentProperty(
            IBoundedValue<double> panFactorBoundedValue)
        {
            // The displayed value is the pan factor times 100 and edits are divided by 100 back,
            // so a pan factor of 0.25 shows as 25 percent.
            var percentConverter = new TrulyCustomUnitConverter<double>(
                UnitType.Percent,
                UnitType.None,
                pan => pan*100,
                panPercent => panPercent/100);
            
            // Unlike the pan factor property this one is writable, so edits in percent flow back
            // into the same bounded value.
            var percentProperty = 
                    PropertyBuilderPool.Instance
                    .GetNumericPropertyBuilderInstance<double>(null, nameof(CreatePanPercentProperty))
                    .SetSourceValue(panFactorBoundedValue)
                    .SetUnitConverter(percentConverter)
                    .SetUnit(UnitType.Percent)
                    .AddUnitParameters(UnitType.Percent, new[] { 1.0, 10 }, 10.0, 0)
                    .SetReadonly(false)
                    .BuildResult(nameof(PanPercent));
           
            _disposables.Add(percentProperty);

            return percentProperty;
        }

        /// <summary>
        /// Axis limits provided by the derived class; the setters use these to compute the new
        /// factors, while clipping and the getters use the reference axis start and end.
        /// </summary>
        protected abstract void GetAxisLimits(out double axisStart, out double axisEnd);

        #region Pan Start

        #region GetterAndSetter

        /// <summary>
        /// The zoomed limits are derived from the reference axis, not from GetAxisLimits, using the
        /// derived class's current factors.
        /// </summary>
        private double GetZoomStart()
        {
            var zoomFactor = GetZoomFactor();
            var panFactor = GetPanFactor();
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                _referenceAxis.Start.Value,
                _referenceAxis.End.Value,
                zoomFactor,
                panFactor, 
                out var zoomStart, 
                out _);

            return zoomStart;
        }

        private void SetZoomStart(double zoomStart)
        {
            // Checking range
            var value = Clipping.Clip(
                zoomStart, 
                _referenceAxis.Start.Value, 
                _referenceAxis.End.Value);

            // Compares against the clipped value, so an out-of-range input equal to the current
            // start after clipping causes no command and no zoomable check.
            if(Comparison.AreApproximatelyEqual(GetZoomStart(), value))
            {
                // Setting the same value is a valid action
                return;
            }

            EnsureIsZoomable();

            // The new factors keep the current zoom end fixed and only move the start; both
            // factors come from the same start and end pair.
            GetAxisLimits(out var currentAxisStart, out var currentAxisEnd);
            var currentZoomEnd = GetZoomEnd();

            var newZoomFactor = ZoomPanUtils.CalculateZoomFactor(
                currentAxisStart,
                currentAxisEnd,
                value,
                currentZoomEnd);

            var newPanFactor = ZoomPanUtils.CalculatePanFactor(
                currentAxisStart,
                currentAxisEnd,
                value,
                currentZoomEnd);

            _zoomCommand.SetZoomAndPan(ZoomPanIdentifier, newZoomFactor, newPanFactor);
        }
        #endregion

        [NotNull]
        private SimpleNumericProperty<double> CreateZoomStartProperty([NotNull] UnitParameters<double> unitParameters)
        {
            // Minimum and maximum are lambdas, so the bounds follow the reference axis when its
            // start or end changes.
            var zoomStartProperty = new SimpleNumericProperty<double>(
                    GetZoomStart,
                    SetZoomStart,
                    () => _referenceAxis.Start.Value, // can change
                    () => _referenceAxis.End.Value, // can change
                    IsReadonly,
                    unitParameters);
            return zoomStartProperty;
        }

        #endregion

        #region Pan End

        #region GetterAndSetter

        private double GetZoomEnd()
        {
            var zoomFactor = GetZoomFactor();
            var panFactor = GetPanFactor();
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                _referenceAxis.Start.Value,
                _referenceAxis.End.Value,
                zoomFactor,
                panFactor, 
                out _, 
                out var zoomEnd);

            return zoomEnd;
        }

        /// <summary>
        /// Mirror of SetZoomStart: clips to the reference axis, skips an unchanged value, then
        /// keeps the current zoom start fixed while computing the factors.
        /// </summary>
        private void SetZoomEnd(double zoomEnd)
        {
            // Clipping
            var value = Clipping.Clip(
                zoomEnd, 
                _referenceAxis.Start.Value, 
                _referenceAxis.End.Value);

            if(Comparison.AreApproximatelyEqual(GetZoomEnd(), value))
            {
                // Setting the same value is a valid action
                return;
            }

            EnsureIsZoomable();

            GetAxisLimits(out var currentAxisStart, out var currentAxisEnd);
            var currentZoomStart = GetZoomStart();

            var newZoom = ZoomPanUtils.CalculateZoomFactor(
                currentAxisStart,
                currentAxisEnd,
                currentZoomStart,
                value);

            var newPan = ZoomPanUtils.CalculatePanFactor(
                currentAxisStart,
                currentAxisEnd,
                currentZoomStart,
                value);

            _zoomCommand.SetZoomAndPan(ZoomPanIdentifier, newZoom, newPan);
        }
        
        #endregion

        [NotNull]
        private SimpleNumericProperty<double> CreateZoomEndProperty([NotNull] UnitParameters<double> unitParameters)
        {
            var zoomEndProperty = new SimpleNumericProperty<double>(
                GetZoomEnd,
                SetZoomEnd,
                () => _referenceAxis.Start.Value, // can change
                () => _referenceAxis.End.Value, // can change
                IsReadonly,
                unitParameters);

            return zoomEndProperty;
        }

        #endregion

        #region ZoomCenter
        
        private double GetZoomCenter()
        {
            var zoomFactor = GetZoomFactor();
            var panFactor = GetPanFactor();
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(
                _referenceAxis.Start.Value,
                _referenceAxis.End.Value,
                zoomFactor,
                panFactor, 
                out var zoomStart,
                out var zoomEnd);

            // Midpoint of the visible range; zoomed limits 20 and 40 give 20 + 20 / 2 = 30.
            var zoomRange = zoomEnd - zoomStart;
            return zoomStart + zoomRange/2;
        }

        /// <summary>
        /// Lowest center that keeps the whole visible range inside the reference axis; axis 0 to
        /// 100 at zoom 4 shows 25 units, so the center cannot go below 12.5.
        /// </summary>
        private double GetZoomCenterLowerBoundary()
        {
            var refLowerBoundary = _referenceAxis.Start.Value;
            var refRange = _referenceAxis.End.Value - refLowerBoundary;
            var zoomFactor = GetZoomFactor();
            var visibleZoomRange = refRange/zoomFactor;
            return refLowerBoundary + visibleZoomRange/2;
        }

        /// <summary>
        /// Highest center for the same reason; axis 0 to 100 at zoom 4 gives 100 - 12.5 = 87.5.
        /// </summary>
        private double GetZoomCenterUpperBoundary()
        {
            var refLowerBoundary = _referenceAxis.Start.Value;
            var refUpperBoundary = _referenceAxis.End.Value;
            var refRange = refUpperBoundary - refLowerBoundary;
            var zoomFactor = GetZoomFactor();
            var visibleZoomRange = refRange/zoomFactor;
            return refUpperBoundary - visibleZoomRange/2;
        }

        /// <summary>
        /// Clipping uses the property's own bounds, which depend on the current zoom factor, unlike
        /// start and end which clip to the reference axis.
        /// </summary>
        private void SetZoomCenter(double zoomCenter)
        {
            // Clipping
            var value = Clipping.Clip(zoomCenter, _zoomCenter.Minimum, _zoomCenter.Maximum);

            if(Comparison.AreApproximatelyEqual(GetZoomCenter(), value))
            {
                // Center must not be changed, so nothing to do
                return;
            }
            
            EnsureIsZoomable();

            GetAxisLimits(out var currentAxisStart, out var currentAxisEnd);

            // Moving the center keeps the zoom factor of the reference unchanged and only derives
            // a new pan factor from the clipped center.
            var newZoomFactor = ReferenceZoomPan.ZoomFactor;

            var newPanFacor = ZoomPanUtils.GetPanFromCenter(newZoomFactor, value, currentAxisStart, currentAxisEnd);
            
            _zoomCommand.SetZoomAndPan(ZoomPanIdentifier, newZoomFactor, newPanFacor);
        }

        [NotNull]
        private SimpleNumericProperty<double> CreateZoomCenterProperty(UnitParameters<double> unitParameters)
        {
            var zoomCenterProperty = new SimpleNumericProperty<double>(
                GetZoomCenter,
                SetZoomCenter, 
                GetZoomCenterLowerBoundary,
                GetZoomCenterUpperBoundary,
                IsReadonly,
                unitParameters);
            
            return zoomCenterProperty;
        }

        #endregion

        private void UpdateUnitParameters()
        {
            var unitParameters = GetUnitParameters();
            _zoomStart.UpdateUnitParameters(unitParameters);
            _zoomEnd.UpdateUnitParameters(unitParameters);
            _zoomCenter.UpdateUnitParameters(unitParameters);
        }

        private UnitParameters<double> GetUnitParameters()
        {
            // Chooses increments and formatting from the unit of the axis start; units other than
            // millimeter and inch get fixed parameters keeping that unit.
            switch(_referenceAxis.Start.Unit)
            {
                case UnitType.Millimeter:
                    // To make sure the millimeters use the correct increments, we need to get the convert versions from
                    // the logical parameters. However these kinds of parameters (which come from the configuration) may not
                    // have a converter. we reset the converter of these kinds of parameters to null.
                    var logicalParamsInMillimetersResettingConverter = DefaultUnitParameters.GetStandardMillimetersParameters(); 
                    logicalParamsInMillimetersResettingConverter.Converter = null;  
                    return logicalParamsInMillimetersResettingConverter;
                
                case UnitType.Inch:
                    // Inch parameters are built here rather than taken from the defaults and also
                    // carry no converter.
                    return new UnitParameters<double>(
                        UnitType.Inch,
                        DefaultIncrements.InchesIncrements,
                        0.05, 
                        3, null)
                    {
                        Converter = null
                    };

                default:
                    return new UnitParameters<double>(_referenceAxis.Start.Unit, new[] { 1.0, 10.0 }, 1.0, 0, null);
            }
           
        }

        /// <summary>
        /// Shared by the three zoom properties, so each becomes read-only exactly when the current
        /// reference is not zoomable.
        /// </summary>
        private bool IsReadonly()
        {
            return !ReferenceZoomPan.IsZoomable;
        }

        private void SubscribeToReferenceZoomPanEvents()
        {
            ReferenceZoomPan.ZoomFactorChanged += HandleZoomFactorChanged;
            
            // The lambda ignores its argument; any change of the pan factor's Value only refreshes
            // the three zoom properties and raises none of this class's events.
            _panFactorObserver = new PropertyChangeActionTrigger(ReferenceZoomPan.PanFactor, "Value",  zoomFactor => HandleZoomOrPanFactorChanged());
            ReferenceZoomPan.IsZoomableChanged += HandleIsZoomableChanged;
        }

        private void UnsubscribeFromReferenceZoomPanEvents()
        {
            ReferenceZoomPan.IsZoomableChanged -= HandleIsZoomableChanged;
            _panFactorObserver?.Dispose();
            ReferenceZoomPan.ZoomFactorChanged -= HandleZoomFactorChanged;
        }

        /// <summary>
        /// A zoom factor change affects the zoomed-in percent and all three limits, so both events
        /// are raised and the properties are refreshed.
        /// </summary>
        private void HandleZoomFactorChanged()
        {
            RaiseZoomFactorChanged();
            RaiseZoomedInPercentChanged();
            HandleZoomOrPanFactorChanged();
        }

        private void HandleZoomOrPanFactorChanged()
        {
            _zoomStart.NotifyValuePropertyChanged();
            _zoomEnd.NotifyValuePropertyChanged();
            _zoomCenter.NotifyValuePropertyChanged();
        }

        private void HandleIsZoomableChanged()
        {
            _zoomStart.NotifyIsReadonlyPropertyChanged();
            _zoomEnd.NotifyIsReadonlyPropertyChanged();
            _zoomCenter.NotifyIsReadonlyPropertyChanged();
            IsZoomableChanged?.Invoke();
        }

        protected void RaiseZoomFactorChanged()
        {
            ZoomFactorChanged?.Invoke();
        }

        protected void RaiseZoomedInPercentChanged()
        {
            ZoomedInPercentChanged?.Invoke();
        }

        protected abstract double GetZoomFactor();

        protected abstract double GetPanFactor();

        /// <summary>
        /// This property defines whether the zoom of this axis can be locked.
        /// This property ist a <see cref="SimpleValueProperty{TValue}"/> of type boolean that simply saves
        /// whether the axis is locked or not and can be changed accordingly.
        /// </summary>
        private static IValueProperty<bool> CreateIsLockableProperty()
        {
            // The captured local holds the state, so every call makes an independent flag that
            // starts as true.
            var isLockable = true;
            return new SimpleValueProperty<bool>(() => isLockable, val => isLockable = val, () => false);
        }        
    }
}
