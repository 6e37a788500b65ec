/*
 * Tracks, for one context group, whether each of seven calibrations is currently valid, and raises
 * change notifications for each flag through a read-only observable that reads a private bool.
 * Setters write the bool and notify only when the value really changes. Some setters also touch
 * the group gain, the sensitivity flag or an owner-supplied clear callback. The Clear methods
 * lower a flag and then run the matching callback to discard the calibration data. Before a change
 * that would break calibrations, callers can ask ConfirmChangesIfNeeded, which raises
 * LosingCalibration only when an affected calibration is currently set. The flags round-trip
 * through CalibrationStateSetup, and the static extension helpers build CalibrationStateWrapper
 * objects over a value and a list of calibration types that the value breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Setup.Calibration;

using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Lock;
using Minoza.Model;
using UltrasoundFoundation;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Tracks the calibration fulfilled by a defined <see cref="IContextGroup" /> The calibrations resets are implemented here.
    /// </summary>
    public class CalibrationState : IInternalCalibrationState, Minoza.Model.ITofdCalibrationReporter,
        IDacCalibrationReporter, IDacChangedReporter
    {
        /// <summary>
        /// Backing flags read by the observables' getter lambdas; change them only through the Set
        /// methods, otherwise subscribers are not notified.
        /// </summary>
        private bool _isVelocityCalibrated, _isSensitivityCalibrated, _isWedgeDelayCalibrated, _isTimeCorrectedGainCalibrated,
            _isDistanceAttenuationCorrectionCalibrated, _isDistanceGainSizingCalibrated, _isTofdWedgeDelayCalibrated;

        /// <summary>
        /// Read-only observables exposed by the public properties; each one reports its backing
        /// bool whenever it is read, but subscribers hear of a change only through
        /// NotifyValuePropertyChanged.
        /// </summary>
        private readonly ObservableValue<bool> _velocityCalibrated, _sensitivityCalibrated, _wedgeDelayCalibrated,
            _timeCorrectedGainCalibrated, _distanceAttenuationCorrectionCalibrated, _distanceGainSizingCalibrated,
            _tofdWedgeDelayCalibrated;

        /// <summary>
        /// Owner-supplied callbacks that discard the actual calibration data; the Clear methods run
        /// them after lowering the flag.
        /// </summary>
        private readonly Action _clearVelocity;
        private readonly Action _clearSensitivity;
        private readonly Action _clearWedgeDelay;
        private readonly Action _clearTimeCorrectedGain;
        private readonly Action _clearDistanceAttenuationCorrection;
        /// <summary>
        /// Told that it has a reference gain whenever DAC becomes calibrated.
        /// </summary>
        private readonly IInternalGroupGain _groupGain;
        private readonly ConfigurationParameter _configParams;
        private readonly Action _clearDistanceGainSizingCalibration;
        /// <summary>
        /// When true, distance gain sizing changes no longer drive the sensitivity flag.
        /// </summary>
        private readonly bool _isUtGroup;

        /// <summary>
        /// Raised when some calibration is about to be lost due to a modification, before actually changing the value.
        /// </summary>
        public event EventHandler<LosingCalibrationEventArgs> LosingCalibration;

        /// <summary>
        /// Initialize a new instance of <see cref="CalibrationState"/> being referring to a specific context group.
        /// </summary>
        /// <param name="configParams">The system configuration.</param>
        /// <param name="clearVelocity">Function to be called to lose velocity calibration.</param>
        /// <param name="clearSensitivity">Function to be called to lose sensitivity calibration.</param>
        /// <param name="clearWedgeDelay">Function to be called to lose wedge delay calibration.</param>
        /// <param name="clearTcg">Function to be called to lose time corrected gain calibration.</param>
        /// <param name="clearDac">Function to be called to lose DAC calibration.</param>
        /// <param name="clearDistanceGainSizingCalibration">Function to be called to lose Distance Gain sizing calibration.</param>
        /// <param name="groupGain">The corresponded context group gain.</param>
        /// <param name="isUtGroup">Whether its based on a UT context group or not.</param>
        public CalibrationState(ConfigurationParameter configParams,
            Action clearVelocity, Action clearSensitivity, Action clearWedgeDelay, Action clearTcg, Action clearDac, Action clearDistanceGainSizingCalibration,
            IInternalGroupGain groupGain, bool isUtGroup = false)
        {
            _configParams = configParams;
            _groupGain = groupGain;
            _isUtGroup = isUtGroup;

            // The distance gain sizing and TOFD flags are not in this chain but keep the default
            // false, so every flag starts out false.
            _isVelocityCalibrated = _isSensitivityCalibrated = _isWedgeDelayCalibrated = _isTimeCorrectedGainCalibrated =
                _isDistanceAttenuationCorrectionCalibrated = false;
            // Each observable is built read-only with a getter over its field, so the value cannot
            // be written through the observable.
            _velocityCalibrated = new ObservableValueBuilder<bool>(nameof(CalibrationState))
                .SetReadOnly(true).SetValue(() => _isVelocityCalibrated, false)
                .BuildResult(nameof(VelocityCalibrated));
            _sensitivityCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isSensitivityCalibrated, false)
                .BuildResult(nameof(SensitivityCalibrated));
            _wedgeDelayCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isWedgeDelayCalibrated, false)
                .BuildResult(nameof(WedgeDelayCalibrated));
            _timeCorrectedGainCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isTimeCorrectedGainCalibrated, false)
                .BuildResult(nameof(TimeCorrectedGainCalibrated));
            _distanceAttenuationCorrectionCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isDistanceAttenuationCorrectionCalibrated, false)
                .BuildResult(nameof(DistanceAttenuationCorrectionCalibrated));
            _distanceGainSizingCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isDistanceGainSizingCalibrated, false)
                .BuildResult(nameof(DistanceGainSizingCalibrated));
            _tofdWedgeDelayCalibrated = new ObservableValueBuilder<bool>(".ctor")
                .SetReadOnly(true).SetValue(() => _isTofdWedgeDelayCalibrated, false)
                .BuildResult(nameof(TofdWedgeDelayCalibrated));

            // Only the TCG callback is invoked with a null check; a null velocity, sensitivity,
            // wedge delay, DAC or distance gain sizing callback throws when it is used.
            _clearVelocity = clearVelocity;
            _clearSensitivity = clearSensitivity;
            _clearWedgeDelay = clearWedgeDelay;
            _clearTimeCorrectedGain = clearTcg;
            _clearDistanceAttenuationCorrection = clearDac;
            _clearDistanceGainSizingCalibration = clearDistanceGainSizingCalibration;
        }

        /// <inheritdoc />
        public IObservableValue<bool> VelocityCalibrated => _velocityCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> SensitivityCalibrated => _sensitivityCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> WedgeDelayCalibrated => _wedgeDelayCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> TimeCorrectedGainCalibrated => _timeCorrectedGainCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> DistanceAttenuationCorrectionCalibrated =>
            _distanceAttenuationCorrectionCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> DistanceGainSizingCalibrated => _distanceGainSizingCalibrated;

        /// <inheritdoc />
        public IObservableValue<bool> TofdWedgeDelayCalibrated => _tofdWedgeDelayCalibrated;

        #region Invalidation methods
        /// <summary>
        /// Invalidates velocity calibration as well the wedge delay.
        /// </summary>
        public void ClearVelocityCalibration()
        {
            // Wedge delay is also marked lost because the wedge delay calibration converts its
            // target distances to times with the group velocity. Both flags are lowered before the
            // velocity data is cleared.
            SetVelocityCalibrated( false );
            SetWedgeDelayCalibrated( false );
            _clearVelocity( );
        }

        /// <summary>
        /// Invalidates sensitivity calibration.
        /// </summary>
        public void ClearSensitivityCalibration()
        {
            // The flag drops first so subscribers see the loss before the data is discarded.
            SetSensitivityCalibrated( false );
            _clearSensitivity( );
        }

        /// <summary>
        /// Invalidates wedge delay calibration.
        /// </summary>
        public void ClearWedgeDelayCalibration()
        {
            // Only the flag and the wedge delay callback are affected; velocity stays calibrated.
            SetWedgeDelayCalibrated(false);
            _clearWedgeDelay( );
        }

        /// <summary>
        /// Invalidates TCG calibration.
        /// </summary>
        public void ClearTimeCorrectedGainCalibration()
        {
            SetTimeCorrectedGainCalibrated(false);
            // The TCG callback may be null, unlike the other clear callbacks.
            _clearTimeCorrectedGain?.Invoke();
        }

        /// <summary>
        /// Invalidates Distance attenuation correction calibration (DAC).
        /// </summary>
        public void ClearDistanceAttenuationCorrectionCalibration( )
        {
            // Lowering DAC does not undo the group gain's reference gain mark.
            SetDistanceAttenuationCorrectionCalibrated( false );
            _clearDistanceAttenuationCorrection( );
        }

        public void ClearDistanceGainSizingCalibration( )
        {
            // The setter also runs the distance gain sizing clear callback and, for non-UT groups,
            // lowers sensitivity; nothing happens if the flag was already false.
            SetDistanceGainSizingCalibrated( false );
        }
        #endregion Invalidation methods

        #region Reporter
        /// <summary>
        /// The delay difference is ignored; any TOFD wedge delay success only raises the TOFD flag.
        /// </summary>
        public void ReportWedgeDelayCalibrationSuccess(double delayDifference)
        {
            SetTofdWedgeDelayCalibrated( true );
        }

        /// <summary>
        /// Failure reports leave the flag as it is, so an earlier success stays recorded.
        /// </summary>
        public void ReportWedgeDelayCalibrationFailure()
        {
        }

        public void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference)
        {
            SetTofdWedgeDelayCalibrated( true );
        }

        public void ReportWedgeDelayAndPcsCalibrationFailure()
        {
        }

        public void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity)
        {
            SetTofdWedgeDelayCalibrated( true );
        }

        public void ReportWedgeDelayAndVelocityCalibrationFailure()
        {
        }
        #endregion Reporter

        /// <summary>
        /// Lateral wave reports affect no calibration flag.
        /// </summary>
        public void ReportLateralWaveProcessingSuccess()
        {
        }

        public void ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType failureType, Exception exception = null)
        {
        }

        #region Setter
        /// <summary>
        /// Same pattern in every setter: writing the current value again does nothing and raises no
        /// notification.
        /// </summary>
        public void SetVelocityCalibrated(bool calibrated)
        {
            if ( calibrated != _isVelocityCalibrated )
            {
                _isVelocityCalibrated = calibrated;
                _velocityCalibrated.NotifyValuePropertyChanged( );
            }
        }

        public void SetSensitivityCalibrated(bool calibrated)
        {
            if (calibrated != _isSensitivityCalibrated)
            {
                _isSensitivityCalibrated = calibrated;
                _sensitivityCalibrated.NotifyValuePropertyChanged( );
            }
        }

        /// <summary>
        /// WedgeDelayCalibrationResult.Apply lowers this flag and then raises it, so a flag that
        /// was already true produces two notifications.
        /// </summary>
        public void SetWedgeDelayCalibrated(bool calibrated)
        {
            if (calibrated != _isWedgeDelayCalibrated)
            {
                _isWedgeDelayCalibrated = calibrated;
                _wedgeDelayCalibrated.NotifyValuePropertyChanged();
            }
        }

        public void SetTimeCorrectedGainCalibrated(bool calibrated)
        {
            if (calibrated != _isTimeCorrectedGainCalibrated)
            {
                _isTimeCorrectedGainCalibrated = calibrated;
                _timeCorrectedGainCalibrated.NotifyValuePropertyChanged( );
            }
        }

        public void SetDistanceAttenuationCorrectionCalibrated(bool calibrated)
        {
            if (calibrated != _isDistanceAttenuationCorrectionCalibrated)
            {
                // The reference gain is set before the flag changes, so DAC subscribers already
                // see it when notified; setting false leaves the gain untouched.
                if( calibrated )
                    _groupGain.SetHasAReferenceGain( true );

                _isDistanceAttenuationCorrectionCalibrated = calibrated;
                _distanceAttenuationCorrectionCalibrated.NotifyValuePropertyChanged();
            }
        }

        public void SetDistanceGainSizingCalibrated(bool calibrated)
        {
            if (calibrated != _isDistanceGainSizingCalibrated)
            {
                _isDistanceGainSizingCalibrated = calibrated;
                _distanceGainSizingCalibrated.NotifyValuePropertyChanged();

                // Example for a non-UT group going from true to false: the distance gain sizing
                // flag drops and notifies, sensitivity drops, and then the clear callback runs.
                // Only the sensitivity flag changes, not its clear callback.
                UpdateSensitivityCalibratedIfNeeded(calibrated);

                if (!calibrated)
                {
                    // Runs after all notifications, and only on the transition to false.
                    _clearDistanceGainSizingCalibration.Invoke();
                }
            }
        }

        public void SetTofdWedgeDelayCalibrated(bool calibrated)
        {
            if( calibrated != _isTofdWedgeDelayCalibrated )
            {
                _isTofdWedgeDelayCalibrated = calibrated;
                _tofdWedgeDelayCalibrated.NotifyValuePropertyChanged( );
            }
        }
        #endregion Setter

        /// <summary>
        /// Raise the LosingCalibration event asking for confirmation about losing calibrations.
        /// </summary>
        /// <param name="losingCalibrations">The enumerable with calibrations types the client wants to know before losing.</param>
        /// <returns>True if proceeds, false otherwise.</returns>
        public bool ConfirmChanges(IEnumerable<CalibrationType> losingCalibrations)
        {
            // Always raises the event, whatever the current flags are; a handler aborts by setting
            // ShouldAbortAction on the shared args.
            var eventArgs = new LosingCalibrationEventArgs(losingCalibrations);
            this.LosingCalibration?.Invoke(this, eventArgs);
            var shouldProceed = !eventArgs.ShouldAbortAction;
            return shouldProceed;
        }

        /// <summary>
        /// Raise the LosingCalibration event asking for confirmation about losing calibrations if it is needed.
        /// </summary>
        /// <param name="calibrationsTypes">The enumerable with calibrations types the client wants to know before losing.</param>
        /// <returns>True if there is no change needed or if the change is confirmed, false otherwise.</returns>
        public bool ConfirmChangesIfNeeded(IEnumerable<CalibrationType> calibrationsTypes)
        {
            // Example: for [Velocity, Sensitivity] with only sensitivity calibrated the event is
            // raised and its answer is returned; with neither calibrated the result is true
            // without any event.
            bool shouldChange = MustConfirmsChanges(calibrationsTypes);
            return (!shouldChange || this.ConfirmChanges(calibrationsTypes));
        }

        /// <summary>
        /// Evaluates if calibrations types given are calibrated or not.
        /// </summary>
        /// <param name="calibrationsTypes">The enumerable with calibrations types.</param>
        /// <returns>True if one of the calibration types are calibrated.</returns>
        private bool MustConfirmsChanges(IEnumerable<CalibrationType> calibrationsTypes)
        {
            // Stops at the first calibrated type; an empty sequence, or types without a case here
            // such as a TOFD wedge delay, give false.
            foreach (var calibrationType in calibrationsTypes)
            {
                switch (calibrationType)
                {
                    case CalibrationType.Velocity:
                        {
                            if (_isVelocityCalibrated)
                                return true;

                        }
                        break;
                    case CalibrationType.Sensitivity:
                        {
                            if (_isSensitivityCalibrated)
                                return true;

                        }
                        break;
                    case CalibrationType.WedgeDelay:
                        {
                            if (_isWedgeDelayCalibrated)
                                return true;

                        }
                        break;
                    case CalibrationType.TimeCorrectedGain:
                        {
                            if (_isTimeCorrectedGainCalibrated)
                                return true;
                        }
                        break;
                    case CalibrationType.DistanceAttenuationCorrection:
                        {
                            if (_isDistanceAttenuationCorrectionCalibrated)
                                return true;
                        }
                        break;
                    case CalibrationType.DistanceGainSizing:
                        {
                            if (_isDistanceGainSizingCalibrated)
                                return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Restores the calibration states from a stored setup.
        /// </summary>
        public void ApplySetup(CalibrationStateSetup setup)
        {
            // Goes through the setters, so notifications and side effects run in this order. For a
            // non-UT group the distance gain sizing line runs after sensitivity and can override
            // it: if sensitivity is stored true, the stored distance gain sizing is false and the
            // current one is true, sensitivity ends up false.
            SetVelocityCalibrated(setup.VelocityCalibration.IsCalibrated);
            SetSensitivityCalibrated(setup.SensitivityCalibration.IsCalibrated);
            SetWedgeDelayCalibrated(setup.WedgeDelayCalibration.IsCalibrated);
            SetTimeCorrectedGainCalibrated(setup.TimeCorrectedGainCalibration.IsCalibrated);
            SetDistanceAttenuationCorrectionCalibrated(setup.IsDacCalibrated);
            SetDistanceGainSizingCalibrated(setup.DistanceGainSizingSetup.IsCalibrated);
            SetTofdWedgeDelayCalibrated(setup.TofdWedgeDelayCalibration.IsCalibrated);
        }

        /// <summary>
        /// Creates the internal object needed to store calibration.
        /// </summary>
        /// <returns>Setup object.</returns>
        public CalibrationStateSetup ExtractSetup()
        {
            // Nested object initializers assign into the sub-objects that CalibrationStateSetup
            // already holds instead of creating new ones, so those properties must be non-null
            // after construction.
            return new CalibrationStateSetup
            {
                VelocityCalibration =
                {
                    IsCalibrated = _isVelocityCalibrated,
                },
                WedgeDelayCalibration =
                {
                    IsCalibrated = _isWedgeDelayCalibrated,
                },
                SensitivityCalibration =
                {
                    IsCalibrated = _isSensitivityCalibrated,
                },
                TimeCorrectedGainCalibration =
                {
                    IsCalibrated = _isTimeCorrectedGainCalibrated,
                },
                IsDacCalibrated = _isDistanceAttenuationCorrectionCalibrated,

                DistanceGainSizingSetup =
                {
                    IsCalibrated = _isDistanceGainSizingCalibrated,
                },
                TofdWedgeDelayCalibration =
                {
                    IsCalibrated = _isTofdWedgeDelayCalibrated,
                }
            };
        }

        /// <summary>
        /// Only raises notifications for flags that differ from the backup; no flag changes and no
        /// callback or gain side effect runs.
        /// </summary>
        internal void CompareSetupAndRaise(CalibrationStateSetup backup)
        {
            if( backup.VelocityCalibration.IsCalibrated != _isVelocityCalibrated )
                _velocityCalibrated.NotifyValuePropertyChanged( );

            if( backup.WedgeDelayCalibration.IsCalibrated != _isWedgeDelayCalibrated )
                _wedgeDelayCalibrated.NotifyValuePropertyChanged();

            if (backup.SensitivityCalibration.IsCalibrated != _isSensitivityCalibrated)
                _sensitivityCalibrated.NotifyValuePropertyChanged( );

            if (backup.TimeCorrectedGainCalibration.IsCalibrated != _isTimeCorrectedGainCalibrated)
                _timeCorrectedGainCalibrated.NotifyValuePropertyChanged( );

            if (backup.IsDacCalibrated != _isDistanceAttenuationCorrectionCalibrated)
                _distanceAttenuationCorrectionCalibrated.NotifyValuePropertyChanged();

            if (backup.DistanceGainSizingSetup.IsCalibrated != _isDistanceGainSizingCalibrated)
                _distanceGainSizingCalibrated.NotifyValuePropertyChanged( );

            if( backup.TofdWedgeDelayCalibration.IsCalibrated != _isTofdWedgeDelayCalibrated )
                _tofdWedgeDelayCalibrated.NotifyValuePropertyChanged( );
        }

        #region IDacChangedReporter


        public void OnDacChanged(bool isDefaultCurve)
        {
            // A default curve counts as uncalibrated DAC; any other curve marks it calibrated and
            // so also sets the reference gain.
            SetDistanceAttenuationCorrectionCalibrated(!isDefaultCurve);
        }

        #endregion

        /// <summary>
        /// Marks all calibrations, except the TOFD wedge delay, as not calibrated.
        /// </summary>
        public void LoseAllCalibrations()
        {
            // Flags only: no clear callback runs except the distance gain sizing one, when that
            // flag was true. The TOFD wedge delay flag is kept.
            SetVelocityCalibrated(false);
            SetSensitivityCalibrated(false);
            SetWedgeDelayCalibrated(false);
            SetTimeCorrectedGainCalibrated(false);
            SetDistanceAttenuationCorrectionCalibrated(false);
            SetDistanceGainSizingCalibrated(false);
        }

        private void UpdateSensitivityCalibratedIfNeeded(bool calibrated)
        {
            // For UT groups sensitivity is independent of distance gain sizing.
            if (!_isUtGroup)
            {
                SetSensitivityCalibrated(calibrated);
            }
        }
    }

    /// <summary>
    /// Extension helpers that couple a value to the calibrations a change to it would break.
    /// </summary>
    internal static class CalibrationStateWrapper
    {
        /// <summary>
        /// Default list used when no types are given; it leaves out the TOFD wedge delay, just as
        /// MustConfirmsChanges has no case for it.
        /// </summary>
        public static readonly CalibrationType[] AllTypes = new[]
        {
            CalibrationType.Velocity,
            CalibrationType.Sensitivity,
            CalibrationType.WedgeDelay,
            CalibrationType.TimeCorrectedGain,
            CalibrationType.DistanceGainSizing,
            CalibrationType.DistanceAttenuationCorrection
        };

        public static CalibrationStateWrapper<T> CreateWrapper<T>(this CalibrationState state, T value, INotificationLock notificationLock, params CalibrationType[] whatItBreaks )
        {
            // Wraps a value held locally in the accessor rather than stored elsewhere.
            return CreateWrapper<T>( state, new LocalValueAccessor<T>( value ), notificationLock, whatItBreaks );
        }
        public static CalibrationStateWrapper<T> CreateWrapper<T>(this CalibrationState state, Func<T> getter, Action<T> setter, INotificationLock notificationLock, params CalibrationType[] whatItBreaks )
        {
            // Reads and writes go through the supplied getter and setter, so the wrapped value can
            // live in another object.
            return CreateWrapper<T>( state, new DelegatedValueAccessor<T>( getter, setter ), notificationLock, whatItBreaks );
        }

        public static CalibrationStateWrapper<T> CreateWrapper<T>(this CalibrationState state, IValueAccessor<T> value, INotificationLock notificationLock,
            params CalibrationType[] whatItBreaks)
        {
            // An empty params array means the change breaks every type in AllTypes.
            var types = whatItBreaks.Length > 0 ? whatItBreaks : AllTypes;
            return new CalibrationStateWrapper<T>( value, state, notificationLock, types );
        }
        public static bool ClearAny(this CalibrationState state, INotificationLock notificationLock, params CalibrationType[] whatToCheck)
        {
            // Wraps a local false and tries to write true, then returns what is read back: true
            // means the write was kept, false means it was not.
            var wrapper = state.CreateWrapper( false, notificationLock, whatToCheck );
            wrapper.Value = true;
            return wrapper.Value;
        }
    }
}
