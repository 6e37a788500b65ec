/*
 * Guards writes to a value whose change invalidates one or more calibrations held in a
 * CalibrationState. The constructor turns the listed calibration types into entries, each pairing
 * a type with its observable flag and its setter. The Value setter routes every write through
 * SetValueWithState, which asks the state to confirm when any of those calibrations is currently
 * set, and clears their flags after the write. Reads always go straight to the wrapped accessor.
 * With a null state the wrapper only passes values through, and the notification lock is not
 * required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Calibration
{
    internal class CalibrationStateWrapper<T> : IValueAccessor<T>
    {
        private readonly IValueAccessor<T> _accessor;
        /// <summary>
        /// Takes the types of the calibrations that are currently set and returns whether the
        /// change may go ahead; it is null when there is no state.
        /// </summary>
        private readonly Func<IReadOnlyList<CalibrationType>, bool> _confirmChange;
        /// <summary>
        /// Chosen once in the constructor: a direct write when the state is null, otherwise
        /// SetValueWithState.
        /// </summary>
        private readonly Action<T> _valueSetter;
        private readonly INotificationLock _notificationLock;
        private readonly List<ProtectedCalibration> _protected = new List<ProtectedCalibration>();

        public CalibrationStateWrapper(IValueAccessor<T> accessor, CalibrationState state, INotificationLock notificationLock, params CalibrationType[] whatItBreaks)
        {
            _accessor = accessor;
            _notificationLock = notificationLock;
            if (state == null)
            {
                _valueSetter = v => { accessor.Value = v; };
                _confirmChange = null;
                return;
            }

            if (_notificationLock == null)
            {
                throw new ArgumentNullException(nameof(notificationLock),
                    "notificationLock can't be null if state is not null");
            }

            _valueSetter = SetValueWithState;
            _confirmChange = state.ConfirmChanges;
            InitializeProtectedList(state, whatItBreaks);
        }

        public T Value { get { return _accessor.Value; } set { _valueSetter(value); } }

        private void InitializeProtectedList(CalibrationState state, CalibrationType[] whatItBreaks)
        {
            // A type listed twice gets two entries, so it is reported twice to the confirmation
            // callback; any type without a case below throws NotSupportedException.
            foreach (var c in whatItBreaks)
            {
                switch (c)
                {
                    case CalibrationType.Velocity:
                        _protected.Add(
                            new ProtectedCalibration
                            {
                                Type = CalibrationType.Velocity,
                                State = state.VelocityCalibrated,
                                SetState = state.SetVelocityCalibrated
                            });
                        break;
                    case CalibrationType.Sensitivity:
                        _protected.Add(new ProtectedCalibration
                        {
                            Type = CalibrationType.Sensitivity,
                            State = state.SensitivityCalibrated,
                            SetState = state.SetSensitivityCalibrated
                        });
                        break;
                    case CalibrationType.WedgeDelay:
                        _protected.Add(new ProtectedCalibration
                        {
                            Type = CalibrationType.WedgeDelay,
                            State = state.WedgeDelayCalibrated,
                            SetState = state.SetWedgeDelayCalibrated
                        });
                        break;
                    case CalibrationType.TimeCorrectedGain:
                        _protected.Add(new ProtectedCalibration
                        {
                            Type = CalibrationType.TimeCorrectedGain,
                            State = state.TimeCorrectedGainCalibrated,
                            SetState = state.SetTimeCorrectedGainCalibrated
                        });
                        break;
                    case CalibrationType.DistanceAttenuationCorrection:
                        _protected.Add(new ProtectedCalibration
                        {
                            Type = CalibrationType.DistanceAttenuationCorrection,
                            State = state.DistanceAttenuationCorrectionCalibrated,
                            SetState = state.SetDistanceAttenuationCorrectionCalibrated
                        });
                        break;
                    case CalibrationType.DistanceGainSizing:
                        _protected.Add(new ProtectedCalibration
                        {
                            Type = CalibrationType.DistanceGainSizing,
                            State = state.DistanceGainSizingCalibrated,
                            SetState = state.SetDistanceGainSizingCalibrated
                        });
                        break;
                    default:
                        throw new NotSupportedException("Unsupported calibration types :" + c);
                }
            }
        }

        private List<ProtectedCalibration> GetProtectedCalibration()
        {
            // Filters on the flags' values at call time, so a calibration cleared elsewhere after
            // construction is no longer protected.
            return _protected.Where(c => c.State.Value).ToList();
        }

        private void SetValueWithState(T value)
        {
            var protectedList = GetProtectedCalibration();
            // With notifications disabled the value is written without confirmation, and the
            // calibration flags are left as they are.
            if (!_notificationLock.AreNotificationsEnabled)
            {
                _accessor.Value = value;
            }
            else if (protectedList.Count == 0 ||
                     _confirmChange(protectedList.Select(c => c.Type).ToArray()))
            {
                _accessor.Value = value;
                // The flags are cleared only after the write; if the callback returns false, the
                // value stays unchanged and nothing is reported to the caller.
                protectedList.ForEach(c => c.SetState(false));
            }
        }

        public void SetUncalibrated()
        {
            // Needs the wrapper to have been built with a non-null state, since only then is the
            // lock required to be present; with notifications disabled it throws instead of
            // clearing.
            if (!_notificationLock.AreNotificationsEnabled)
            {
                throw new InvalidOperationException();
            }

            GetProtectedCalibration().ForEach(c => c.SetState(false));
        }

        /// <summary>
        /// Pairs a calibration type with its flag in the state and with the state's setter for that
        /// flag.
        /// </summary>
        private struct ProtectedCalibration
        {
            public CalibrationType Type;
            public IObservableValue<bool> State;
            public Action<bool> SetState;
        }
    }
}
