/*
 * Holds the settings of one encoder (type, resolution, tolerance, polarity, direction mode and the
 * reset-other-encoder flag) as observable values that share one notification lock. Each value
 * reads a private backing field through a getter delegate and writes it through a Set method,
 * which then invokes the data-layer configuration callback. Changing the encoder type refreshes
 * the allowed direction modes. Switching to or from Clicker also forces some settings and raises
 * read-only notifications, because the read-only predicates depend on the type. Calibrate derives
 * a resolution and a polarity from a raw count and a distance, checked against the same bounds as
 * Resolution.
 */
using System;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Mechanical
{
    public sealed class Encoder : IEncoder
    {
        /// <summary>
        /// Passed as the fixed resolution of the Resolution value; the next constant plays the same
        /// role for Tolerance.
        /// </summary>
        internal const double DefaultResolutionResolution = 0.0000001;
        internal const double DefaultToleranceResolution = 0.0000001;
        /// <summary>
        /// These two bounds are the full boundary of Resolution and the range that calibration
        /// results must fall in; every calibration result also reports them.
        /// </summary>
        private const double MinimumResolution = 0.001;
        private const double MaximumResolution = 65535;
        /// <summary>
        /// Constant used for the initial resolution and whenever the type becomes Clicker; leaving
        /// Clicker restores _defaultResolution instead.
        /// </summary>
        private const double DefaultResolution = 12;

        /// <summary>
        /// Invoked after each setting changes; it may be null, since every call goes through the
        /// null-conditional operator.
        /// </summary>
        private readonly Action<bool, bool> _configureDataLayerEncodersAction;

        private readonly ChoiceValue<EncoderType> _encoderType;
        private readonly BoundedValue<double> _resolution;
        private readonly BoundedValue<double> _tolerance;
        private readonly ObservableValue<bool> _resetOtherEncoderOnCount;
        private readonly ChoiceValue<Polarity> _polarity;
        private readonly ChoiceValue<DirectionMode> _directionMode;
        /// <summary>
        /// External item source of the DirectionMode choice; UpdateAvailableDirectionModes swaps
        /// its contents when the encoder type changes.
        /// </summary>
        private readonly LocalObservableList<DirectionMode> _directionModeAvailableValues;

        private EncoderType _encoderTypeValue;
        private double _resolutionValue;
        private double _toleranceValue;
        private bool _resetOtherEncoderOnCountValue;
        private Polarity _polarityValue;
        private DirectionMode _directionModeValue;
        /// <summary>
        /// Upper tolerance bound read through GetMaximumTolerance; it starts at the initial
        /// tolerance of 1 and changes only through SetMaximumTolerance.
        /// </summary>
        private double _maximumTolerance;
        /// <summary>
        /// Resolution restored when the type changes away from Clicker; SetDefaultResolution can
        /// change it.
        /// </summary>
        private double _defaultResolution = DefaultResolution;

        public EncoderIdentifier Identifier { get; }

        public IChoiceValue<EncoderType> EncoderType
        {
            get { return _encoderType; }
        }

        public IBoundedValue<double> Resolution
        {
            get { return _resolution; }
        }

        public IChoiceValue<Polarity> Polarity
        {
            get { return _polarity; }
        }

        public IChoiceValue<DirectionMode> DirectionMode
        {
            get { return _directionMode; }
        }

        public IObservableValue<bool> ResetOtherEncoderOnCount
        {
            get { return _resetOtherEncoderOnCount; }
        }

        public IBoundedValue<double> Tolerance
        {
            get { return _tolerance; }
        }

        /// <summary>
        /// The numeric identifier also produces the display name, for example 2 gives "Encoder 2".
        /// </summary>
        public Encoder(uint identifier, Action<bool, bool> configureDataLayerEncodersAction, INotificationLock notificationLock)
        {
            Identifier = EncoderIdentifier.Create(identifier, $"Encoder {identifier}");
            _configureDataLayerEncodersAction = configureDataLayerEncodersAction;

            _encoderTypeValue = Model.Inspection.Encoder.EncoderType.Quad;
            _encoderType = new ChoiceValueBuilder<Model.Inspection.Encoder.EncoderType>
            {
                NotificationLock = notificationLock
            }.SetAvailableItemsLocal(EncoderCapabilities.GetAvailableEncoderTypes())
                .SetReadOnly(false)
                .SetValue(() => _encoderTypeValue, SetEncoderType)
                .BuildResult(nameof(EncoderType));

            // One builder is reused for both bounded values, with Reset called before each build.
            var nbr = new BoundedValueBuilder<double>
            {
                NotificationLock = notificationLock
            };

            _resolutionValue = DefaultResolution;
            _resolution = nbr.Reset()
                .SetFullBoundary(MinimumResolution, MaximumResolution)
                .SetFixedResolution(DefaultResolutionResolution)
                .SetValue(() =>
                {
                    return _resolutionValue;
                }, SetResolution)
                .SetUnitType(UnitType.StepPerMillimeter)
                .BuildResult(nameof(Resolution));

            _toleranceValue = 1;
            // The default tolerance therefore starts at its upper bound, which stays 1 until
            // SetMaximumTolerance is called.
            _maximumTolerance = _toleranceValue;
            // Delegated bounds are read through the two methods below, so SetMaximumTolerance
            // moves the limit without rebuilding the value.
            _tolerance = nbr.Reset()
                .SetDelegatedBoundary(GetMinimumTolerance, GetMaximumTolerance)
                .SetFixedResolution(DefaultToleranceResolution)
                .SetValue(() =>
                {
                    return _toleranceValue;
                }, SetTolerance)
                .SetUnitType(UnitType.Meter)
                .BuildResult(nameof(Tolerance));

            _polarityValue = Model.Inspection.Encoder.Polarity.Normal;
            _polarity = new ChoiceValueBuilder<Polarity>
            {
                NotificationLock = notificationLock
            }.SetAvailableItemsLocal(Enum.GetValues(typeof(Polarity)).Cast<Polarity>())
                .SetValue(() => _polarityValue, SetPolarity)
                .BuildResult(nameof(Polarity));

            // Starts with every DirectionMode value; the call at the end of the constructor
            // narrows it to the Quad list.
            _directionModeAvailableValues = new LocalObservableList<DirectionMode>(Enum.GetValues(typeof(DirectionMode)).Cast<DirectionMode>(), null);
            _directionModeValue = Model.Inspection.Encoder.DirectionMode.UnidirectionalContinuous;
            _directionMode = new ChoiceValueBuilder<DirectionMode>
            {
                NotificationLock = notificationLock
            }.SetAvailableItemsExternal(_directionModeAvailableValues)
                .SetReadOnly(IsClicker)
                .SetValue(() => _directionModeValue, SetDirectionMode)
                .BuildResult(nameof(DirectionMode));

            _resetOtherEncoderOnCountValue = false;
            _resetOtherEncoderOnCount = new ObservableValueBuilder<bool>
            {
                NotificationLock = notificationLock
            }.SetReadOnly(IsNotClicker)
                .SetValue(() =>
                {
                    return _resetOtherEncoderOnCountValue;
                }, SetResetOtherEncoderOnCount)
                .BuildResult(nameof(ResetOtherEncoderOnCount));

            // With the initial type Quad this leaves UnidirectionalContinuous and Bidirectional,
            // which include the initial direction mode.
            UpdateAvailableDirectionModes();
        }

        private double GetMaximumTolerance()
        {
            return _maximumTolerance;
        }

        private static double GetMinimumTolerance()
        {
            return 0;
        }

        /// <summary>
        /// Only the stored bound changes; the current tolerance is neither rechecked nor notified
        /// here.
        /// </summary>
        public void SetMaximumTolerance(double maximumTolerance)
        {
            _maximumTolerance = maximumTolerance;
        }

        /// <summary>
        /// Takes effect only on a later switch away from Clicker; the current resolution is
        /// untouched.
        /// </summary>
        public void SetDefaultResolution(double resolution)
        {
            _defaultResolution = resolution;
        }

        /// <summary>
        /// Disposes the six built values and the direction-mode list.
        /// </summary>
        public void Dispose()
        {
            _encoderType.Dispose();
            _resolution.Dispose();
            _resetOtherEncoderOnCount.Dispose();
            _polarity.Dispose();
            _directionModeAvailableValues.Dispose();
            _directionMode.Dispose();
            _tolerance.Dispose();
        }

        /// <summary>
        /// A zero raw count or a near-zero distance returns an error before the division. For
        /// example, raw -2400 over 200 mm gives 2400 / 200 = 12 steps/mm, and the opposite signs
        /// give Inverse. The result is only returned and is not applied to this encoder.
        /// </summary>
        public EncoderCalibrationResult Calibrate(int rawEncoderPosition, double expectedDistanceInMillimeter)
        {
            if (rawEncoderPosition == 0)
            {
                return CreateError(EncoderCalibrateResultType.InvalidTraveledRawDistance);
            }

            if (Comparison.AreApproximatelyEqual(expectedDistanceInMillimeter, 0))
            {
                return CreateError(EncoderCalibrateResultType.InvalidExpectedDistance);
            }

            var resultingResolution = CalculateExpectedResolution(rawEncoderPosition, expectedDistanceInMillimeter);
            var polarity = CalculateExpectedPolarity(rawEncoderPosition, expectedDistanceInMillimeter);

            return CreateResult(resultingResolution, polarity);
        }

        /// <summary>
        /// Neither argument can be zero here because Calibrate rejects zero first, so the signs are
        /// each +1 or -1.
        /// </summary>
        private static Polarity CalculateExpectedPolarity(int rawEncoderPosition, double expectedMillimeter)
        {
            if (Math.Sign(rawEncoderPosition) == Math.Sign(expectedMillimeter))
            {
                return Model.Inspection.Encoder.Polarity.Normal;
            }

            return Model.Inspection.Encoder.Polarity.Inverse;
        }

        /// <summary>
        /// Snapshot taken straight from the backing fields, with enum values converted to their
        /// setup forms.
        /// </summary>
        public EncoderSetup ExtractSetup()
        {
            return new EncoderSetup
            {
                Identifier = Identifier.ToUint(),
                EncoderType = _encoderTypeValue.Convert(),
                DirectionMode = _directionModeValue.Convert(),
                Polarity = _polarityValue.Convert(),
                ResetOtherEncoderOnCount = _resetOtherEncoderOnCountValue,
                Resolution = _resolutionValue,
                Tolerance = _toleranceValue
            };
        }

        /// <summary>
        /// The encoder type is set first because SetEncoderType can force polarity, resolution and
        /// the reset flag; the values set afterwards replace those forced values with the ones in
        /// the setup.
        /// </summary>
        public void ApplySetup(EncoderSetup newSetup)
        {
            _encoderType.SetValue(newSetup.EncoderType.Convert());
            _resolution.SetValue(newSetup.Resolution);
            _tolerance.SetValue(newSetup.Tolerance);
            _polarity.SetValue(newSetup.Polarity.Convert());
            _directionMode.SetValue(newSetup.DirectionMode.Convert());
            _resetOtherEncoderOnCount.SetValue(newSetup.ResetOtherEncoderOnCount);
        }

        public void SetPolarity(Polarity polarity)
        {
            _polarityValue = polarity;
            // Unlike the other setters, this one passes false as the second callback argument.
            _configureDataLayerEncodersAction?.Invoke(false, false);
        }

        public void SetEncoderType(Model.Inspection.Encoder.EncoderType encoderType)
        {
            // Evaluated before the field is overwritten, so both entering and leaving Clicker
            // count.
            var clickerWasInvolved = _encoderTypeValue == Model.Inspection.Encoder.EncoderType.Clicker || encoderType == Model.Inspection.Encoder.EncoderType.Clicker;

            _encoderTypeValue = encoderType;
            UpdateAvailableDirectionModes();
            // The callback fires here, and again from each setter that the forced changes below go
            // through.
            _configureDataLayerEncodersAction?.Invoke(false, true);

            // Changes between Quad and ClockDirection stop here and keep polarity, resolution and
            // the reset flag.
            if (!clickerWasInvolved)
            {
                return;
            }

            if (_encoderTypeValue == Model.Inspection.Encoder.EncoderType.Clicker)
            {
                // Clicker forces Normal polarity and the constant resolution of 12, not the
                // configurable default.
                _polarity.SetValue(Model.Inspection.Encoder.Polarity.Normal);
                _resolution.SetValue(DefaultResolution);
            }
            else
            {
                // Leaving Clicker clears the flag, which becomes read-only outside Clicker, and
                // restores _defaultResolution.
                _resetOtherEncoderOnCount.SetValue(false);
                _resolution.SetValue(_defaultResolution);
            }

            // Read-only state comes from IsClicker and IsNotClicker, so observers are told to
            // query it again after a Clicker transition.
            _resolution.NotifyReadOnlyPropertyChanged();
            _polarity.NotifyReadOnlyPropertyChanged();
            _directionMode.NotifyReadOnlyPropertyChanged();
            _resetOtherEncoderOnCount.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Replaces the list contents for the current type; any type other than the three handled
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateAvailableDirectionModes()
        {
            switch (_encoderTypeValue)
            {
                case Model.Inspection.Encoder.EncoderType.ClockDirection:
                    _directionModeAvailableValues.Swap(
                        new[]
                        {
                            Model.Inspection.Encoder.DirectionMode.UnidirectionalFixedPolarity, Model.Inspection.Encoder.DirectionMode.Bidirectional
                        }
                    );
                    break;
                case Model.Inspection.Encoder.EncoderType.Quad:
                    _directionModeAvailableValues.Swap(
                        new[]
                        {
                            Model.Inspection.Encoder.DirectionMode.UnidirectionalContinuous, Model.Inspection.Encoder.DirectionMode.Bidirectional
                        }
                    );
                    break;
                case Model.Inspection.Encoder.EncoderType.Clicker:
                    _directionModeAvailableValues.Swap(
                        new[]
                        {
                            Model.Inspection.Encoder.DirectionMode.UnidirectionalFixedPolarity
                        }
                    );
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Like the other private setters, it stores the value and then calls the callback with
        /// (false, true).
        /// </summary>
        private void SetResetOtherEncoderOnCount(bool value)
        {
            _resetOtherEncoderOnCountValue = value;
            _configureDataLayerEncodersAction?.Invoke(false, true);
        }

        private void SetDirectionMode(DirectionMode value)
        {
            _directionModeValue = value;
            _configureDataLayerEncodersAction?.Invoke(false, true);
        }

        private void SetResolution(double value)
        {
            _resolutionValue = value;
            _configureDataLayerEncodersAction?.Invoke(false, true);
        }

        private void SetTolerance(double value)
        {
            _toleranceValue = value;
            _configureDataLayerEncodersAction?.Invoke(false, true);
        }

        private bool IsClicker()
        {
            return _encoderTypeValue == Model.Inspection.Encoder.EncoderType.Clicker;
        }

        private bool IsNotClicker()
        {
            return !(_encoderTypeValue == Model.Inspection.Encoder.EncoderType.Clicker);
        }

        /// <summary>
        /// The signs are dropped because the polarity is computed separately; for example, raw 6000
        /// over -500 mm gives 12.
        /// </summary>
        private static double CalculateExpectedResolution(int rawEncoderPosition, double expectedMillimeter)
        {
            expectedMillimeter = Math.Abs(expectedMillimeter);
            rawEncoderPosition = Math.Abs(rawEncoderPosition);
            return rawEncoderPosition / expectedMillimeter;
        }

        /// <summary>
        /// A resolution below 0.001 or above 65535 becomes an error, so a success always lies
        /// within the Resolution bounds.
        /// </summary>
        private static EncoderCalibrationResult CreateResult(double resolution, Polarity polarity)
        {
            if (Comparison.IsSmallerThan(resolution, MinimumResolution))
            {
                return CreateError(EncoderCalibrateResultType.ResultingResolutionTooLow);
            }

            if (Comparison.IsGreaterThan(resolution, MaximumResolution))
            {
                return CreateError(EncoderCalibrateResultType.ResultingResolutionTooHigh);
            }

            return CreateSuccess(resolution, polarity);
        }

        private static EncoderCalibrationResult CreateError(EncoderCalibrateResultType errorType)
        {
            return EncoderCalibrationResult.CreateError(errorType, MinimumResolution, MaximumResolution);
        }

        private static EncoderCalibrationResult CreateSuccess(double resolution, Polarity polarity)
        {
            return EncoderCalibrationResult.CreateSuccess(resolution, polarity, MinimumResolution, MaximumResolution);
        }
    }
}
