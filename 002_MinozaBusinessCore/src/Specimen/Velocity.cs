/*
 * Holds a specimen's total sound velocity as a stored number, exposed through a bounded value
 * clipped between a minimum (the larger of 635 and an optionally supplied minimum) and 21000 m/s,
 * at a resolution of 0.1. The source velocity is read live from the reference material for the
 * current wave type, and the offset and custom flag are derived from the difference between total
 * and source. Writes through TotalVelocity may ask the calibration state for confirmation and then
 * drop all calibrations. Internal paths such as Reset and the wave-type setters clip, round and
 * raise notifications themselves. Changing the wave type or the material resets the total velocity
 * to the source velocity.
 */
using System;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Calibration;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Specimen's velocity structure.
    /// </summary>
    internal sealed class Velocity : IVelocity, IDisposable
    {
        /// <summary>
        /// Hard floor for the total velocity; a supplied minimum can only raise it.
        /// </summary>
        private const double MinVelocity = 635.0;
        private const double MaxVelocity = 21000.0;
        private const double TotalVelocityResolution = 0.1;

        private readonly BoundedValue<double> _offset;

        private WaveType _waveType;
        private IMaterialClass _referenceMaterial;
        private double _totalVelocityValue;

        /// <summary>
        /// Optional callback queried on every bounds check, so the lower limit can change between
        /// reads.
        /// </summary>
        private readonly Func<double?> _getMinimumVelocity;
        private readonly CalibrationState _calibrationState;
        private readonly INotificationLock _notificationLock;
        private readonly VelocityChangedHandler _onVelocityChanged;

        /// <summary>
        /// Gets a value indicating whether the velocity has been manually changed.
        /// </summary>
        public IObservableValue<bool> IsCustomVelocity { get; }

        /// <summary>
        /// Gets value representing offset velocity from source material's velocity.
        /// </summary>
        public IBoundedValue<double> Offset => _offset;

        internal BoundedValue<double> TotalVelocity { get; }
        IBoundedValue<double> IVelocity.TotalVelocity => TotalVelocity;

        public ObservableValue<double> SourceMaterialVelocity { get; }
        IObservableValue<double> IVelocity.SourceMaterialVelocity => SourceMaterialVelocity;

        public ObservableValue<WaveType> WaveType { get; }
        IObservableValue<WaveType> IVelocity.WaveType => WaveType;

        public Velocity(IMaterialClass material,
                        Func<double?> getMinimumVelocity,
                        VelocityChangedHandler onVelocityChanged,
                        WaveType waveType = Model.UltrasoundTechnology.WaveType.Longitudinal,
                        CalibrationState calibrationState = null,
                        INotificationLock notificationLock = null)
        {
            _getMinimumVelocity = getMinimumVelocity;
            _calibrationState = calibrationState;
            _notificationLock = notificationLock;
            _onVelocityChanged = onVelocityChanged;

            // Runs before the shear check so a null material throws ArgumentNullException rather
            // than failing on the HasShearVelocity access.
            SetMaterialInternal(material);

            if (!material.HasShearVelocity.Value && waveType == Model.UltrasoundTechnology.WaveType.Shear)
            {
                throw new ArgumentException("Cannot have a waveType as Shear with a material without a shear velocity");
            }

            _waveType = waveType;

            SourceMaterialVelocity = new ObservableValueBuilder<double>()
                                     .SetReadOnly(true)
                                     .SetValue(() => _waveType == Model.UltrasoundTechnology.WaveType.Longitudinal ?
                                                         _referenceMaterial.LongitudinalVelocity.Value :
                                                         _referenceMaterial.ShearWaveVelocity.Value)
                                     .BuildResult(nameof(SourceMaterialVelocity));

            // Starts equal to the source velocity, so Offset starts at 0 and IsCustomVelocity
            // starts false.
            _totalVelocityValue = SourceMaterialVelocity.Value;

            // Bounds are delegated, so they are re-evaluated on each use; user writes go through
            // SetTotalVelocityAndLoseCalibrations instead of storing directly.
            TotalVelocity = new BoundedValueBuilder<double>()
                            .SetBoundaryStrategy(new FullBoundaryDelegated<double>(GetMinimumVelocity, GetMaximumVelocity))
                            .SetFixedResolution(TotalVelocityResolution)
                            .SetValue(
                                GetTotalVelocity,
                                SetTotalVelocityAndLoseCalibrations)
                            .SetUnitType(UnitType.MeterPerSecond)
                            .BuildResult(nameof(TotalVelocity));

            // Offset is derived on every read, e.g. total 5920.5 and source 5920 give 0.5.
            _offset = new BoundedValue<double>(new UnlimitedBoundary<double>(),
                                               new UnlimitedResolution<double>(),
                                               new DelegatedValueAccessor<double>(() => TotalVelocity.Value - SourceMaterialVelocity.Value),
                                               new LocalValueAccessor<bool>(true),
                                               UnitType.MeterPerSecond,
                                               new DebugInformation(0) { DebugName = "Offset", OwnerName = "Velocity" });

            // True when the offset is not approximately zero; with an offset of 0.5 this is true.
            IsCustomVelocity = new ObservableValueBuilder<bool>()
                               .SetValue(() => !Comparison.AreApproximatelyEqual(_offset.Value, 0))
                               .SetReadOnly(true)
                               .BuildResult(nameof(IsCustomVelocity));
            // Writes go to the one-argument InternalSetWaveType, so a change through this value
            // always calls the velocity-changed callback.
            WaveType = new ObservableValueBuilder<WaveType>()
                       .SetValue(() => _waveType, InternalSetWaveType)
                       .BuildResult(nameof(WaveType));
        }

        /// <summary>
        /// Disposes enclosed observable value.
        /// </summary>
        public void Dispose()
        {
            _offset.Dispose();
            TotalVelocity.Dispose();
            SourceMaterialVelocity.Dispose();
            WaveType.Dispose();
        }

        /// <summary>
        /// Sets velocity as our source material velocity.
        /// </summary>
        public void Reset()
        {
            Reset(true);
        }

        /// <summary>
        /// Sets velocity as our source material velocity.
        /// </summary>
        public void Reset(bool callOnVelocityChanged)
        {
            // The source velocity is clipped and rounded like any other value, so a source of
            // 22000 becomes a total of 21000.
            SetTotalVelocityWithoutBoundedValue(SourceMaterialVelocity.Value, callOnVelocityChanged);
        }

        /// <summary>
        /// Sets the total velocity without changing the IBoundedValue, and sends a notification
        /// </summary>
        /// <param name="value">The velocity that has to be used.</param>
        private void SetTotalVelocityWithoutBoundedValue(double value, bool callOnVelocityChanged)
        {
            double minVel = GetMinimumVelocity();
            double maxVel = GetMaximumVelocity();

            // For example, 5920.37 with limits 635 and 21000 becomes 5920.4. If the result
            // approximately equals the stored value, nothing is stored, the callback is not called
            // and no notification is sent.
            var newValue = value.Clip(minVel, maxVel).RoundToResolution(TotalVelocityResolution);
            if (!Comparison.AreApproximatelyEqual(newValue, _totalVelocityValue))
            {
                InternalSetTotalVelocity(newValue, callOnVelocityChanged);

                TotalVelocity.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Sets the wave type without going through the observable value, then sends a notification.
        /// </summary>
        public void SetWaveTypeWithoutObservableValue(WaveType waveType, bool callOnVelocityChanged)
        {
            // Returns early so an unchanged wave type causes no reset and no notification.
            if (_waveType == waveType)
            {
                return;
            }

            InternalSetWaveType(waveType, callOnVelocityChanged);

            WaveType.NotifyValuePropertyChanged();
        }

        public void SetMaterial(IMaterialClass material)
        {
            SetMaterialInternal(material);

            // The wave type must be valid for the new material before Reset, because Reset reads
            // the source velocity for the current wave type. Setting WaveType.Value here already
            // resets, so the following Reset then finds an approximately equal value and does
            // nothing.
            if (_waveType == Model.UltrasoundTechnology.WaveType.Shear && !_referenceMaterial.HasShearVelocity.Value)
            {
                WaveType.Value = Model.UltrasoundTechnology.WaveType.Longitudinal;
            }

            Reset();
        }

        /// <summary>
        /// Calibrations are dropped only when the given velocity differs from the current total;
        /// without a calibration state this does nothing.
        /// </summary>
        public void VerifyAdjustmentsInCalibrationState(double soundVelocity)
        {
            if (!Comparison.AreApproximatelyEqual(TotalVelocity.Value, soundVelocity))
            {
                _calibrationState?.LoseAllCalibrations();
            }
        }

        private void SetMaterialInternal(IMaterialClass material)
        {
            if (material == null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            _referenceMaterial = material;
        }

        /// <summary>
        /// Raises a change notification without altering the stored value, so listeners re-read
        /// TotalVelocity when an outside velocity differs from it.
        /// </summary>
        internal void CompareVelocityAndNotify(double velocity)
        {
            if (!Comparison.AreApproximatelyEqual(TotalVelocity.Value, velocity))
            {
                TotalVelocity.NotifyValuePropertyChanged();
            }
        }

        private void InternalSetWaveType(WaveType waveType)
        {
            InternalSetWaveType(waveType, true);
        }

        private void InternalSetWaveType(WaveType waveType, bool callOnVelocityChanged)
        {
            // This check comes before the equality check, so asking for Shear on a material
            // without shear velocity throws even if Shear is already set.
            if (waveType == Model.UltrasoundTechnology.WaveType.Shear && !_referenceMaterial.HasShearVelocity.Value)
            {
                throw new InvalidOperationException("This material doesn't have a shear velocity");
            }

            if (_waveType == waveType)
            {
                return;
            }

            _waveType = waveType;

            // Switching the wave type changes the source velocity, so the total is reset to it and
            // any custom offset is discarded.
            Reset(callOnVelocityChanged);
        }

        private void SetTotalVelocity(double value)
        {
            InternalSetTotalVelocity(value, true);
        }

        private void InternalSetTotalVelocity(double value, bool callOnVelocityChanged)
        {
            // The offset derives from the stored total, so the update happens inside this scope on
            // _offset.
            using (new NotifyIfObservableValueChanged<double>(_offset))
            {
                double old = _totalVelocityValue;

                _totalVelocityValue = value;
                if (callOnVelocityChanged)
                {
                    // The callback receives the previous and the new stored values, e.g. (5920,
                    // 3240) after switching to a shear velocity of 3240.
                    _onVelocityChanged?.Invoke(old, value);
                }
            }
        }

        private double GetMinimumVelocity()
        {
            if (_getMinimumVelocity is null)
            {
                return MinVelocity;
            }

            // For example, a callback result of 500 gives 635, 1000 gives 1000, and null gives
            // 635.
            var minimumVelocity = _getMinimumVelocity();
            if (minimumVelocity.HasValue)
            {
                return Math.Max(minimumVelocity.Value, MinVelocity);
            }

            return MinVelocity;
        }

        private static double GetMaximumVelocity()
        {
            return MaxVelocity;
        }

        private double GetTotalVelocity()
        {
            return _totalVelocityValue;
        }

        private void SetTotalVelocityAndLoseCalibrations(double value)
        {
            // Without both a calibration state and a notification lock, the value is stored with
            // no confirmation and calibrations are kept.
            if (_calibrationState is null || _notificationLock is null)
            {
                SetTotalVelocity(value);
                return;
            }

            // While notifications are disabled, the value is stored directly and calibrations are
            // kept.
            if (!_notificationLock.AreNotificationsEnabled)
            {
                SetTotalVelocity(value);
                return;
            }

            var calibrationTypesToConsider = CalibrationStateWrapper.AllTypes.ToList();
            // The value is stored and calibrations are dropped only after confirmation; if it is
            // declined, the stored velocity stays unchanged.
            if (_calibrationState.ConfirmChangesIfNeeded(calibrationTypesToConsider))
            {
                SetTotalVelocity(value);
                _calibrationState.LoseAllCalibrations();
            }
        }

        /// <summary>
        /// Signature of the callback that is passed the old and new total velocity each time a
        /// stored change is reported.
        /// </summary>
        internal delegate void VelocityChangedHandler(double oldVelocity, double newVelocity);
    }
}
