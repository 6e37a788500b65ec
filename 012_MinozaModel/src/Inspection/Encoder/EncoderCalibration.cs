/*
 * Wraps a business encoder for calibration. It keeps the encoder's last reported position and tick
 * count, which arrive through SetBusinessEncoderData, and a target position the user can edit. The
 * tick count and target go to the business encoder's Calibrate. Every change to either re-runs
 * that calculation to refresh CanCalibrate, which turns false only when the business result
 * reports invalid input. Calibrate requires CanCalibrate. It then either writes resolution and
 * polarity back to the business encoder or turns a resolution-out-of-range result into a model
 * error, with the limits converted to the system's steps-per-distance unit.
 * RestoreOriginalSettings delegates to restorers built at construction, and Dispose releases the
 * values and properties the constructor creates.
 */
using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection.Encoder.Calibration;
using Minoza.Model.Tool;
using StateRestorerComposite = Minoza.Model.Tool.StateRestorerComposite;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Inspection.Encoder
{
    internal sealed class EncoderCalibration : IEncoderCalibration
    {
        #region constants

        /// <remarks>
        /// If the <see cref="BusinessCore.Mechanical.IEncoder"/> should support more than one distance unit type,
        /// it becomes more complicated, because calculations would have to be performed in a specific unit.
        /// However, as long as the <see cref="BusinessCore.Mechanical.IEncoder"/> accepts quarter micrometers,
        /// calibration can have fixed units. If this constant should be changed, it has to correlate with
        /// the distance unit type of the respective <see cref="BusinessCore.Mechanical.IEncoder"/>.
        /// </remarks>
        private const UnitType BusinessEncoderDataUnit = UnitType.Millimeter;

        #endregion

        #region members

        /// <summary>
        /// Business encoder that computes each calibration and receives the resolution and polarity
        /// of a successful one.
        /// </summary>
        private readonly BusinessCore.Mechanical.IEncoder _businessEncoder;
        /// <summary>
        /// Read-only to consumers and changed only by SetBusinessEncoderData. It only feeds the
        /// displayed CurrentPosition and plays no part in the calculation.
        /// </summary>
        private readonly BoundedValue<double> _currentEncoderPosition;
        /// <summary>
        /// Read-only observable that UpdateCanCalibrate writes. CanCalibrate exposes it, and
        /// EnsureCanCalibrate reads it through that property.
        /// </summary>
        private readonly ObservableValue<bool> _canCalibrateValue;
        private readonly DisposableComposite _disposables;
        /// <summary>
        /// Unit in which both position properties are presented.
        /// </summary>
        private readonly BaseUtil.Net.Value.IObservableValue<UnitType> _systemDistanceUnitType;
        /// <summary>
        /// Read on every error result, so the resolution limits follow the system unit in force at
        /// that moment.
        /// </summary>
        private readonly BaseUtil.Net.Value.IObservableValue<UnitType> _systemStepPerDistanceUnitType;
        private readonly IStateRestorer _originalSettingsRestorer;

        /// <summary>
        /// Target distance handed to the business calibration. The bounded value built over it
        /// declares millimetres.
        /// </summary>
        private double _targetPosition;
        /// <summary>
        /// Raw tick count from the last SetBusinessEncoderData call, and 0 until the first call.
        /// </summary>
        private int _currentEncoderTick;

        #endregion

        #region properties

        public IEncoder Encoder { get; }

        public BaseUtil.Net.Value.Presentation.IReadOnlyNumericProperty<double> CurrentPosition { get; }

        public BaseUtil.Net.Value.Presentation.INumericProperty<double> TargetPosition { get; }

        public BaseUtil.Net.Value.Presentation.IValueProperty<bool> CanCalibrate { get; }

        #endregion

        #region constructor

        public EncoderCalibration(IEncoder encoder, BusinessCore.Mechanical.IEncoder businessEncoder,
            BaseUtil.Net.Value.IObservableValue<UnitType> systemDistanceUnitType,
            BaseUtil.Net.Value.IObservableValue<UnitType> systemStepPerDistanceUnitType)
        {
            encoder.ThrowIfNull("encoder");
            businessEncoder.ThrowIfNull("businessEncoder");
            systemDistanceUnitType.ThrowIfNull("systemDistanceUnitType");
            systemStepPerDistanceUnitType.ThrowIfNull("systemStepPerDistanceUnitType");

            Encoder = encoder;
            _businessEncoder = businessEncoder;
            _systemDistanceUnitType = systemDistanceUnitType;
            _systemStepPerDistanceUnitType = systemStepPerDistanceUnitType;
            // The restorers are built over the business encoder's values before any calibration
            // can write to them.
            _originalSettingsRestorer = GetOriginalSettingsRestorer(businessEncoder);

            _disposables = new DisposableComposite();

            _currentEncoderPosition = CreateCurrentEncoderPositionValue(nameof(CurrentPosition));
            var currentPosition = CreateEncoderPositionProperty(_currentEncoderPosition, nameof(CurrentPosition));
            CurrentPosition = currentPosition;

            // Must be set before CreateCanCalibrateValue runs, because the initial CanCalibrate
            // comes from a calculation with this target and a tick count of 0.
            _targetPosition = 508;
            var targetPosition = CreateTargetEncoderPositionValue(nameof(TargetPosition));
            var targetPositionProperty = CreateEncoderPositionProperty(targetPosition, nameof(TargetPosition));
            TargetPosition = targetPositionProperty;

            // The value must exist before CreateCanCalibrateProperty reads it, and before any
            // later target or encoder-data update reaches UpdateCanCalibrate.
            _canCalibrateValue = CreateCanCalibrateValue();
            var canCalibrate = CreateCanCalibrateProperty();
            CanCalibrate = canCalibrate;

            // Registers every property and value built above so that a single Dispose call
            // releases them.
            _disposables.Add(currentPosition);
            _disposables.Add(_currentEncoderPosition);
            _disposables.Add(targetPositionProperty);
            _disposables.Add(targetPosition);
            _disposables.Add(canCalibrate);
            _disposables.Add(_canCalibrateValue);
        }

        #endregion

        #region functions

        /// <summary>
        /// Wraps a bounded value in a numeric property whose unit follows the system distance unit.
        /// CurrentPosition and TargetPosition share this builder.
        /// </summary>
        private NumericProperty<double> CreateEncoderPositionProperty(BaseUtil.Net.Value.IBoundedValue<double> boundedValue,
            string propertyName)
        {
            Action<string> debugLogger = DiagnosticSingleton.HandlePropertyLogging;
            var numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(debugLogger, "CreateEncoderPositionProperty")
                .SetSourceValue(boundedValue)
                .SetUnit(_systemDistanceUnitType);

            var numericProperty = numericPropertyBuilder.BuildResult(propertyName + "_Property");
            numericProperty.UpdateDebugInformation(this.GetType().FullName, "CreateEncoderPositionProperty");
            return numericProperty;
        }

        /// <summary>
        /// Checks CanCalibrate, then recalculates from the current tick and target instead of
        /// reusing the result that set CanCalibrate. On success it writes the result and returns a
        /// success result. Otherwise it returns a mapped error.
        /// </summary>
        public Calibration.EncoderCalibrationResult Calibrate()
        {
            EnsureCanCalibrate();

            var businessCalibrationResult = Calculate();
            if (businessCalibrationResult.Type == BusinessCore.Mechanical.EncoderCalibrateResultType.Success)
            {
                ApplyCalibrationResult(businessCalibrationResult);
                return Calibration.EncoderCalibrationResult.CreateSuccess();
            }

            // Invalid-input results never get here because EnsureCanCalibrate rejects them first.
            // The remaining failures are the resolution-range ones.
            return CreateModelError(businessCalibrationResult);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        public void RestoreOriginalSettings()
        {
            _originalSettingsRestorer.Restore();
        }

        /// <summary>
        /// Entry point for fresh encoder readings. Updating the tick count re-evaluates
        /// CanCalibrate right away.
        /// </summary>
        internal void SetBusinessEncoderData(double position, int tick)
        {
            _currentEncoderPosition.SetValue(position);
            _currentEncoderTick = tick;
            UpdateCanCalibrate();
        }

        /// <summary>
        /// Only resolution and polarity are changed. The other settings the restorer covers
        /// (encoder type, direction mode, reset-on-count) are left as they are.
        /// </summary>
        private void ApplyCalibrationResult(BusinessCore.Mechanical.EncoderCalibrationResult result)
        {
            _businessEncoder.Resolution.Value = result.Resolution;
            _businessEncoder.Polarity.Value = result.Polarity;
        }

        /// <summary>
        /// The initial value is computed once here from the target and a tick count of 0.
        /// SetReadOnly keeps consumers from writing it.
        /// </summary>
        private ObservableValue<bool> CreateCanCalibrateValue()
        {
            Action<string> debugLogger = DiagnosticSingleton.HandlePropertyLogging;
            var canCalibrateValueBuilder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(debugLogger, "CreateCanCalibrateValue")
                .SetReadOnly(true)
                .SetValue(GetCanCalibrate());

            ObservableValue<bool> canCalibrate = canCalibrateValueBuilder.BuildResult("CanCalibrate_Value");
            return canCalibrate;
        }

        private ValueProperty<bool> CreateCanCalibrateProperty()
        {
            Action<string> debugLogger = DiagnosticSingleton.HandlePropertyLogging;
            var canCalibratePropertyBuilder = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(debugLogger, "CreateCanCalibrateProperty")
                .SetSourceValue(_canCalibrateValue);

            ValueProperty<bool> canCalibrate = canCalibratePropertyBuilder.BuildResult("CanCalibrate_Property");
            return canCalibrate;
        }

        /// <summary>
        /// Maps business "too high" to model ResolutionTooBig and "too low" to ResolutionTooSmall,
        /// and passes along the business minimum and maximum resolution.
        /// </summary>
        private Calibration.EncoderCalibrationResult CreateModelError(BusinessCore.Mechanical.EncoderCalibrationResult result)
        {
            if (result.Type == BusinessCore.Mechanical.EncoderCalibrateResultType.ResultingResolutionTooHigh)
            {
                return CreateModelError(Calibration.EncoderCalibrateResultType.ResolutionTooBig, result.MinimumResolution, result.MaximumResolution);
            }
            if (result.Type == BusinessCore.Mechanical.EncoderCalibrateResultType.ResultingResolutionTooLow)
            {
                return CreateModelError(Calibration.EncoderCalibrateResultType.ResolutionTooSmall, result.MinimumResolution, result.MaximumResolution);
            }
            // Any result type other than the two resolution cases lands here.
            throw new InvalidOperationException("All other errors are supposed to put CanCalibrate to false.");
        }

        /// <summary>
        /// Runs on every target or tick change and again in Calibrate, so the business encoder's
        /// Calibrate must be cheap to call repeatedly.
        /// </summary>
        private BusinessCore.Mechanical.EncoderCalibrationResult Calculate()
        {
            return _businessEncoder.Calibrate(_currentEncoderTick, _targetPosition);
        }

        private bool GetCanCalibrate()
        {
            // Resolution-range failures still count as calibratable. That lets Calibrate return
            // them as errors with limits, rather than blocking the call.
            return !IsInvalidInputResultType(Calculate().Type);
        }

        private void UpdateCanCalibrate()
        {
            bool canCalibrate = GetCanCalibrate();
            _canCalibrateValue.SetValue(canCalibrate);
        }

        /// <summary>
        /// The getter and setter go through the _targetPosition field. Each write therefore passes
        /// through SetTargetPosition and refreshes CanCalibrate. The bounds span the whole double
        /// range.
        /// </summary>
        private BoundedValue<double> CreateTargetEncoderPositionValue(string propertyName)
        {
            Action<string> debugLogger = DiagnosticSingleton.HandlePropertyLogging;
            var targetPositionValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(debugLogger, "CreateTargetEncoderPositionValue")
                .SetValue(GetTargetPosition, SetTargetPosition)
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetUnitType(BaseUtil.Net.Unit.UnitType.Millimeter);

            var targetPosition = targetPositionValueBuilder.BuildResult(propertyName + "_Value");
            
            return targetPosition;
        }

        private double GetTargetPosition()
        {
            return _targetPosition;
        }

        private void SetTargetPosition(double targetPosition)
        {
            _targetPosition = targetPosition;
            UpdateCanCalibrate();
        }

        private void EnsureCanCalibrate()
        {
            // Reads the presentation property, which mirrors _canCalibrateValue as last set by
            // UpdateCanCalibrate.
            if (CanCalibrate.Value)
            {
                return;
            }

            throw new InvalidOperationException(
                $"Only call {nameof(Calibrate)} when {nameof(CanCalibrate)} is true.");
        }

        #endregion

        #region helper functions

        /// <summary>
        /// Converts both business limits from steps per millimetre into the current system unit.
        /// For example, a minimum of 100 stays 100 when the system unit is StepPerMillimeter.
        /// </summary>
        private Calibration.EncoderCalibrationResult CreateModelError(Calibration.EncoderCalibrateResultType modelType,
            double businessMinimumResolution, double businessMaximumResolution)
        {
            UnitType systemStepsPerDistanceUnit = _systemStepPerDistanceUnitType.Value;
            double convertedMinimumResolution = UnitUtils.Convert(businessMinimumResolution,
                UnitType.StepPerMillimeter, systemStepsPerDistanceUnit);
            double convertedMaximumResolution = UnitUtils.Convert(businessMaximumResolution,
                UnitType.StepPerMillimeter, systemStepsPerDistanceUnit);
            return Calibration.EncoderCalibrationResult.CreateError(modelType, convertedMinimumResolution,
                convertedMaximumResolution);
        }

        /// <summary>
        /// These are the only two result types that make CanCalibrate false.
        /// </summary>
        private static bool IsInvalidInputResultType(BusinessCore.Mechanical.EncoderCalibrateResultType resultType)
        {
            return resultType == BusinessCore.Mechanical.EncoderCalibrateResultType.InvalidTraveledRawDistance ||
                   resultType == BusinessCore.Mechanical.EncoderCalibrateResultType.InvalidExpectedDistance;
        }

        /// <summary>
        /// Covers five business encoder values, so RestoreOriginalSettings reverts more than the
        /// resolution and polarity that Calibrate changes.
        /// </summary>
        private static IStateRestorer GetOriginalSettingsRestorer(BusinessCore.Mechanical.IEncoder businessEncoder)
        {
            return new StateRestorerComposite
            {
                new ObservableValueRestorer<EncoderType>(businessEncoder.EncoderType),
                new ObservableValueRestorer<double>(businessEncoder.Resolution),
                new ObservableValueRestorer<DirectionMode>(businessEncoder.DirectionMode),
                new ObservableValueRestorer<Polarity>(businessEncoder.Polarity),
                new ObservableValueRestorer<bool>(businessEncoder.ResetOtherEncoderOnCount),
            };
        }

        /// <summary>
        /// Starts at 0.0 millimetres. It is read-only to consumers and is updated through SetValue
        /// in SetBusinessEncoderData.
        /// </summary>
        private static BoundedValue<double> CreateCurrentEncoderPositionValue(string propertyName)
        {
            Action<string> debugLogger = DiagnosticSingleton.HandlePropertyLogging;
            var currentPositionValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(debugLogger, "CreateCurrentEncoderPositionValue")
                .SetReadOnly(true)
                .SetValue(0.0)
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .SetUnitType(BaseUtil.Net.Unit.UnitType.Millimeter);

            BoundedValue<double> currentPosition = currentPositionValueBuilder.BuildResult(propertyName + "_Value");
            return currentPosition;
        }

        #endregion
    }
}
