/*
 * Wraps one enabled ultrasound gate for a calibration step: it exposes the gate's start, width and
 * threshold through decorators, registers the gate as a position source, and grabs a C-scan sample
 * from it. GrabPosition is the main path: it reads the sample for the registered id, shifts it by
 * the I-crossing time when A-scans are synchronized on gate I, records whether the position is
 * valid, then runs the velocity and wedge delay callbacks when their flags are set. The callback
 * results are folded into one CalibrationResults. A read-only state, set directly or through
 * Leave, locks the gate properties and blocks grabbing and calibration. A valid calibration turns
 * grab availability off until Reset turns it back on.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Owns the observable values and decorators it builds and releases them in Dispose; the gate,
    /// accessor and flag properties are only referenced.
    /// </summary>
    internal sealed class CalibrationGate : ICalibrationGate, IDisposable
    {
        #region Fields
        private readonly ICScanDataAccessor _cScanDataAccessor;
        private readonly ObservableValue<bool> _positionGrabbed;
        private readonly ValueProperty<bool> _positionGrabbedProperty;
        private readonly ObservableValue<bool> _isPositionGrabAvailable;
        private readonly ValueProperty<bool> _isPositionGrabAvailableProperty;
        /// <summary>
        /// Not readonly because UpdateGate can retarget the decorators to another gate after
        /// construction.
        /// </summary>
        private IGate _targetGate;

        /// <summary>
        /// Either callback may be null, but the constructor rejects the case where both are null.
        /// </summary>
        private readonly Func<VelocityCalibrationResult> _calibrateVelocityAction;
        private readonly Func<WedgeDelayCalibrationResult> _calibrateWedgeDelayAction;

        /// <summary>
        /// Handle returned when the gate is registered with the data configurator; every
        /// GrabPosition reads its sample through it.
        /// </summary>
        private readonly CScanDataIdentifier _dataId;
        private bool _isReadonly;
        private readonly NumericPropertyDecorator<double> _startProperty;
        private readonly NumericPropertyDecorator<double> _widthProperty;
        private readonly NumericPropertyDecorator<double> _thresholdProperty;
        private readonly IValueProperty<bool> _performVelocity;
        private readonly IValueProperty<bool> _performWedgeDelay;
        /// <summary>
        /// Fixed at construction; when it is GateICrossing, grabbed positions are stored relative
        /// to the I-crossing instead of as absolute values.
        /// </summary>
        private readonly AScanSynchronizationType _aScanSynchronization;
        #endregion

        #region Properties
        public  GateID               GateId      { get; private set; }

        /// <summary>
        /// The setter pushes the new state to the decorators and to grab availability at once, so
        /// setting the field directly would leave them out of step.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadonly; }
            set
            {
                _isReadonly = value;
                UpdateAvailabilityAndReadOnly();
            }
        }

        public IValueProperty<bool> PositionGrabbed
        {
            get { return _positionGrabbedProperty; }
        }

        public IValueProperty<bool> IsPositionGrabAvailable
        {
            get { return _isPositionGrabAvailableProperty; }
        }

        public INumericProperty<double> Start
        {
            get { return _startProperty; }
        }

        public INumericProperty<double> Threshold
        {
            get { return _thresholdProperty; }
        }

        public INumericProperty<double> Width
        {
            get { return _widthProperty; }
        }

        public CScanData GrabbedPosition { get; private set; }

        public bool IsGrabbingPosition { get; private set; }

        public CalibrationGate(IGate gate,
                               bool isReadOnly,
                               ISingleContextCScanDataConfigurator dataConfigurator,
                               ICScanDataAccessor cScanDataAccessor,
                               Func<VelocityCalibrationResult> calibrateVelocityAction,
                               Func<WedgeDelayCalibrationResult> calibrateWedgeDelayAction,
                               GeometryType geometryType,
                               IValueProperty<bool> performVelocity,
                               IValueProperty<bool> performWedgeDelay,
                               AScanSynchronizationType aScanSynchronization)
        {
            if (gate == null)
            {
                throw new ArgumentNullException("gate");
            }
            if (dataConfigurator == null)
            {
                throw new ArgumentNullException("dataConfigurator");
            }
            if (cScanDataAccessor == null)
            {
                throw new ArgumentNullException("cScanDataAccessor");
            }
            if (performVelocity == null)
            {
                throw new ArgumentNullException("performVelocity");
            }
            if (performWedgeDelay == null)
            {
                throw new ArgumentNullException("performWedgeDelay");
            }
            if (calibrateVelocityAction == null
                && calibrateWedgeDelayAction == null)
            {
                throw new ArgumentException("A velocity and/or wedge delay calibration action must be specified.");
            }
            // Only an enabled gate is accepted; UpdateGate applies the same check when the gate is
            // swapped.
            if (!gate.IsEnabled.Value)
            {
                throw new ArgumentException("Cannot use source gate as it is not activated.");
            }

            _cScanDataAccessor = cScanDataAccessor;
            _calibrateVelocityAction = calibrateVelocityAction;
            _calibrateWedgeDelayAction = calibrateWedgeDelayAction;
            _performVelocity = performVelocity;
            _performWedgeDelay = performWedgeDelay;
            _aScanSynchronization = aScanSynchronization;
            _targetGate = gate;
            // Throws ArgumentException when the gate id is not 0, 1 or 2, so the configurator is
            // never given an unknown GateID.
            GateId = ConvertGateId(gate.ID);
            _isReadonly = isReadOnly;

            var valueBuilderPool = ValueBuilderPool.Instance;
            var propertyBuilderPool = PropertyBuilderPool.Instance;

            var boolValueBuilder = valueBuilderPool.GetObservableValueBuilderInstance<bool>
                (DiagnosticSingleton.HandlePropertyLogging);
            var boolPropertyBuilder = propertyBuilderPool.GetValuePropertyBuilderInstance<bool>
                (DiagnosticSingleton.HandlePropertyLogging);

            // Both initializers receive the fields as out arguments, so each field is written in
            // place before its property builder reads it; the value must be built before its
            // property for this reason.
            InitializePositionGrabbed(boolValueBuilder, boolPropertyBuilder, out _positionGrabbed, out _positionGrabbedProperty);
            InitializeIsPositionGrabAvailable(boolValueBuilder, boolPropertyBuilder, out _isPositionGrabAvailable, out _isPositionGrabAvailableProperty);

            // Decorators wrap the gate's own properties so callers keep the same objects even
            // after UpdateGate swaps the source underneath.
            _startProperty = new NumericPropertyDecorator<double>(_targetGate.Start);
            _widthProperty = new NumericPropertyDecorator<double>(_targetGate.Width);
            _thresholdProperty = new NumericPropertyDecorator<double>(_targetGate.Threshold);

            // Registration must come after GateId is set and uses the gate's current event type
            // with full-path ultrasound correction and no angle correction.
            _dataId = dataConfigurator.RegisterPositionGate(GateId, _targetGate.EventType.Value, UltrasoundCorrectionType.FullPath, AngleCorrectionType.None);
            // Must run after the three decorators exist, because it calls OverrideReadOnly on each
            // of them; it also sets grab availability to the opposite of the initial read-only
            // flag.
            UpdateAvailabilityAndReadOnly();
            // Called last so the geometry is written to the gate that has just been validated and
            // stored.
            SetGeometry(geometryType);
        }

        /// <summary>
        /// Each property is disposed before the observable value it reads from.
        /// </summary>
        public void Dispose()
        {
            _startProperty?.Dispose();
            _thresholdProperty?.Dispose();
            _widthProperty?.Dispose();
            _positionGrabbedProperty?.Dispose();
            _positionGrabbed?.Dispose();
            _isPositionGrabAvailableProperty?.Dispose();
            _isPositionGrabAvailable?.Dispose();
        }

        private void InitializeIsPositionGrabAvailable(ObservableValueBuilder<bool> boolValueBuilder,
                                                       ValuePropertyBuilder<bool> boolPropertyBuilder,
                                                       out ObservableValue<bool> isPositionGrabAvailable,
                                                       out ValueProperty<bool> isPositionGrabAvailableProperty)
        {
            // Availability starts true and stays writable; UpdateAvailabilityAndReadOnly
            // overwrites it straight after construction.
            isPositionGrabAvailable = boolValueBuilder.SetReadOnly(false)
                                                      .SetValue(true)
                                                      .BuildResult("IsPositionGrabAvailable_Value");
            isPositionGrabAvailableProperty = boolPropertyBuilder.SetSourceValue(_isPositionGrabAvailable)
                                                                 .BuildResult("IsPositionGrabAvailable_Property");
        }

        private void InitializePositionGrabbed(ObservableValueBuilder<bool> boolValueBuilder,
                                               ValuePropertyBuilder<bool> boolPropertyBuilder,
                                               out ObservableValue<bool> positionGrabbedValue,
                                               out ValueProperty<bool> positionGrabbedProperty)
        {
            // The grabbed flag starts false and is only changed by GrabPosition and Reset.
            positionGrabbedValue = boolValueBuilder.SetReadOnly(true)
                                                   .SetValue(false)
                                                   .BuildResult("PositionGrabbed_Value");
            positionGrabbedProperty = boolPropertyBuilder.SetSourceValue(_positionGrabbed)
                                                         .BuildResult("PositionGrabbed_Property");
        }

        /// <summary>
        /// Replaces the target gate and moves the three decorators onto its Start, Width and
        /// Threshold; GateId is recomputed, but _dataId keeps the registration made in the
        /// constructor.
        /// </summary>
        public void UpdateGate(IGate gate)
        {
            if (!gate.IsEnabled.Value)
            {
                throw new ArgumentException("Cannot use source gate as it is not activated.");
            }

            _targetGate = gate;
            GateId = ConvertGateId(gate.ID);
            _startProperty.SwapSource(_targetGate.Start);
            _widthProperty.SwapSource(_targetGate.Width);
            _thresholdProperty.SwapSource(_targetGate.Threshold);
        }

        public void SetGeometry(GeometryType geometry)
        {
            // Any geometry other than TrueDepth, including unexpected values, maps to SoundPath.
            _targetGate.ConfigurationType.Value = geometry == GeometryType.TrueDepth ? GateConfigurationType.TrueDepth : GateConfigurationType.SoundPath;
        }

        public CalibrationResults GrabPosition()
        {
            // Set before the read-only check, so callers can see that a grab is in progress while
            // the calibration callbacks run.
            IsGrabbingPosition = true;
            EnsureNotReadOnly();
            var cScanDataValue = _cScanDataAccessor.GetCScanSample(_dataId);
            
            // Example: a sample value of 0.000030 with an I-crossing position of 0.000010 is
            // stored as 0.000020; the sample status is copied unchanged.
            if (_aScanSynchronization == AScanSynchronizationType.GateICrossing)
            {
                float iCrossingTimestampPositionSec = _cScanDataAccessor.GetAbsoluteICrossingPositionInSeconds();
                GrabbedPosition = new CScanData(cScanDataValue.Value - iCrossingTimestampPositionSec, cScanDataValue.Status);
            }
            else
            {
                GrabbedPosition = cScanDataValue;
            }

            // The grabbed flag reflects the validity of the stored position, so a grab that
            // returns an invalid sample clears it again.
            _positionGrabbed.SetValue(GrabbedPosition.IsPositionValid);

            // When a calibration flag is off, its default-constructed result is passed to
            // GetResult as is.
            VelocityCalibrationResult velocityResult = new VelocityCalibrationResult(); ;
            WedgeDelayCalibrationResult wedgeDelayResult = new WedgeDelayCalibrationResult();

            // Each calibration method checks read-only and the grabbed position again, so it can
            // also be called on its own after a grab.
            if (_performVelocity.Value)
            {
                velocityResult = CalibrateVelocity();
            }

            if (_performWedgeDelay.Value)
            {
                wedgeDelayResult = CalibrateWedgeDelay();
            }

            CalibrationResults result = GetResult(velocityResult,wedgeDelayResult);

            IsGrabbingPosition = false;

            return result;
        }

        public VelocityCalibrationResult CalibrateVelocity()
        {
            EnsureNotReadOnly();

            // Without a valid grabbed position the callback is not invoked, and
            // InvalidGatePositionGrabbed is returned.
            if (!GrabbedPosition.IsPositionValid)
            {
                return new VelocityCalibrationResult
                       {
                           Type = VelocityCalibrationResult.ResultType.InvalidGatePositionGrabbed
                       };
            }

            var result = _calibrateVelocityAction.Invoke();

            if (result.Type == VelocityCalibrationResult.ResultType.Valid
                || result.Type == VelocityCalibrationResult.ResultType.Valid)
            {
                // After a valid velocity calibration, grabbing is disabled until Reset or a change
                // of read-only state turns it back on.
                _isPositionGrabAvailable.SetValue(false);
            }

            return result;
        }

        public WedgeDelayCalibrationResult CalibrateWedgeDelay()
        {
            EnsureNotReadOnly();

            return GetWedgeDelayCalibration();
        }

        private WedgeDelayCalibrationResult GetWedgeDelayCalibration()
        {
            // An invalid grabbed position is reported as NotAllGatePositionGrabbed, which
            // GetResult maps to InvalidComputedDelay.
            if (!GrabbedPosition.IsPositionValid)
            {
                return new WedgeDelayCalibrationResult
                {
                    Type = WedgeDelayCalibrationResult.ResultType.NotAllGatePositionGrabbed
                };
            }

            var result = _calibrateWedgeDelayAction.Invoke();

            if (result.Type == Calibration.WedgeDelayCalibrationResult.ResultType.Valid)
            {
                // Written through the public property rather than SetValue, unlike the velocity
                // path, but it has the same effect of disabling further grabs.
                IsPositionGrabAvailable.Value = false;
            }

            return result;
        }

        /// <summary>
        /// Returns to the state before any grab; IsReadOnly is not checked and GrabbedPosition
        /// keeps its last value.
        /// </summary>
        public void Reset()
        {
            _positionGrabbed.SetValue(false);
            _isPositionGrabAvailable.SetValue(true);
        }

        public void Leave()
        {
            // Goes through the property setter, so the decorators are locked and grab availability
            // is turned off together.
            IsReadOnly = true;
        }

        /// <summary>
        /// Maps the hardware index to the gate enum: 0 to I, 1 to A, 2 to B; any other id throws.
        /// </summary>
        private static GateID ConvertGateId(uint id)
        {
            switch (id)
            {
                case 0: return GateID.I;
                case 1: return GateID.A;
                case 2: return GateID.B;
            }
            throw new ArgumentException("Unknown gate id");
        }

        private void EnsureNotReadOnly()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Cannot call method on read-only object.");
            }
        }

        private void UpdateAvailabilityAndReadOnly()
        {
            // The decorators get read-only overrides, and availability is set to the inverse of
            // the read-only flag, so leaving read-only makes grabbing available again.
            _startProperty.OverrideReadOnly(_isReadonly);
            _widthProperty.OverrideReadOnly(_isReadonly);
            _thresholdProperty.OverrideReadOnly(_isReadonly);
            _isPositionGrabAvailable.SetValue(! _isReadonly);
        }
        #endregion

        /// <summary>
        /// The checks run in order and the first match wins; if no branch matches, the
        /// default-constructed CalibrationResults is returned.
        /// </summary>
        private static CalibrationResults GetResult(VelocityCalibrationResult velocityResult, WedgeDelayCalibrationResult wedgeDelayResult)
        {
            CalibrationResults result = new CalibrationResults();

           // Valid overall only when both parts are Valid, so with one calibration flag off this
           // branch can match only if the skipped part's default Type is Valid.
           if (velocityResult.Type == VelocityCalibrationResult.ResultType.Valid
                && wedgeDelayResult.Type == WedgeDelayCalibrationResult.ResultType.Valid)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.Valid
                };
            }
            else if (velocityResult.Type == VelocityCalibrationResult.ResultType.InvalidComputedVelocity)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.InvalidComputedVelocity
                };
            }

            else if (velocityResult.Type == VelocityCalibrationResult.ResultType.Valid
                     && wedgeDelayResult.Type == WedgeDelayCalibrationResult.ResultType.NotAllGatePositionGrabbed)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.InvalidComputedDelay
                };
            }
            else if (velocityResult.Type == VelocityCalibrationResult.ResultType.InvalidGatePositionGrabbed)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.InvalidGatePositionGrabbed
                };
            }

            else if (velocityResult.Type == VelocityCalibrationResult.ResultType.NotAllGatePositionGrabbed)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.NotAllGatePositionGrabbed
                };
            }
            else if (wedgeDelayResult.Type == WedgeDelayCalibrationResult.ResultType.NotAllGatePositionGrabbed)
            {
                result = new CalibrationResults
                {
                    Type = CalibrationResults.ResultType.InvalidComputedDelay
                };
            }

            return result;
        }
    }
}
