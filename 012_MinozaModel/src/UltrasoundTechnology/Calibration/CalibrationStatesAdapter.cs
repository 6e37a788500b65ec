/*
 * SetBusiness rebinds to a new business state: it unsubscribes from the old one, subscribes to the
 * new one and points each of the seven properties at a new read-only wrapper over the matching
 * business value. A business LosingCalibration event is forwarded only if a model handler is
 * attached. Its calibration types are mapped and duplicates removed, and an abort requested by the
 * handler is passed back to the business event. Dispose unsubscribes but leaves the properties on
 * the last business values.
 */
using System;
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BusinessCalibrationState = Minoza.BusinessCore.Calibration.ICalibrationState;
using BusinessCalibrationType = Minoza.BusinessCore.Calibration.CalibrationType;
using LosingCalibrationEventArgs = Minoza.BusinessCore.Calibration.LosingCalibrationEventArgs;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Presents the calibration state of the group's business group. The properties keep their
    /// subscribers when SetBusiness replaces the business state; until the first SetBusiness they
    /// read false. The business TCG, DAC and DGS calibrations are all reported as Sizing when they
    /// are about to be lost.
    /// </summary>
    internal sealed class CalibrationStatesAdapter : ICalibrationState, IDisposable
    {
        private readonly SwappableValueProperty<bool> _velocityCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _sensitivityCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _wedgeDelayCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _tofdWedgeDelayCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _timeCorrectedGainCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _distanceAttenuationCorrectionCalibrated = CreateProperty();
        private readonly SwappableValueProperty<bool> _distanceGainSizingCalibrated = CreateProperty();
        private BusinessCalibrationState _businessState;

        public event LosingCalibrationEventHandler LosingCalibration;

        public IValueProperty<bool> VelocityCalibrated => _velocityCalibrated;
        public IValueProperty<bool> SensitivityCalibrated => _sensitivityCalibrated;
        public IValueProperty<bool> WedgeDelayCalibrated => _wedgeDelayCalibrated;
        public IValueProperty<bool> TofdWedgeDelayCalibrated => _tofdWedgeDelayCalibrated;
        public IValueProperty<bool> TimeCorrectedGainCalibrated => _timeCorrectedGainCalibrated;
        public IValueProperty<bool> DistanceAttenuationCorrectionCalibrated => _distanceAttenuationCorrectionCalibrated;
        public IValueProperty<bool> DistanceGainSizingCalibrated => _distanceGainSizingCalibrated;

        public void SetBusiness(BusinessCalibrationState businessState)
        {
            // Passing the same instance again does nothing, which avoids a second subscription and
            // new wrappers.
            if (businessState == null) throw new ArgumentNullException(nameof(businessState));
            if (ReferenceEquals(_businessState, businessState))
                return;

            // The old state is unsubscribed first, so its events no longer reach this adapter.
            if (_businessState != null)
                _businessState.LosingCalibration -= OnBusinessLosingCalibration;
            _businessState = businessState;
            _businessState.LosingCalibration += OnBusinessLosingCalibration;

            Swap(_velocityCalibrated, businessState.VelocityCalibrated);
            Swap(_sensitivityCalibrated, businessState.SensitivityCalibrated);
            Swap(_wedgeDelayCalibrated, businessState.WedgeDelayCalibrated);
            Swap(_tofdWedgeDelayCalibrated, businessState.TofdWedgeDelayCalibrated);
            Swap(_timeCorrectedGainCalibrated, businessState.TimeCorrectedGainCalibrated);
            Swap(_distanceAttenuationCorrectionCalibrated, businessState.DistanceAttenuationCorrectionCalibrated);
            Swap(_distanceGainSizingCalibrated, businessState.DistanceGainSizingCalibrated);
        }

        public void ClearDistanceGainSizingCalibration()
        {
            // Does nothing before the first SetBusiness or after Dispose.
            _businessState?.ClearDistanceGainSizingCalibration();
        }

        public void Dispose()
        {
            if (_businessState != null)
            {
                _businessState.LosingCalibration -= OnBusinessLosingCalibration;
                _businessState = null;
            }
        }

        private static SwappableValueProperty<bool> CreateProperty()
        {
            return new SwappableValueProperty<bool>(NullValueProperty<bool>.EmptyValueProperty);
        }

        /// <summary>
        /// The flags are read-only: only the calibrations change them.
        /// </summary>
        private static void Swap(SwappableValueProperty<bool> property, IObservableValue<bool> businessValue)
        {
            // A new wrapper is made on every swap.
            property.SwapSource(new ValueProperty<bool>(businessValue) { IsReadOnly = true });
        }

        private void OnBusinessLosingCalibration(object sender, LosingCalibrationEventArgs e)
        {
            var handler = LosingCalibration;
            // With no handler, the business event returns without an abort, so the calibration is
            // lost.
            if (handler == null)
                return;

            // Distinct merges the mapped types: business TCG and DAC together give a single Sizing
            // entry.
            var arguments = new LosingCalibrationEventArguments(e.WhichCalibrations.Select(ToModel).Distinct().ToList());
            handler(arguments);
            if (arguments.AbortAction)
                e.AbortAction();
        }

        private static CalibrationType ToModel(BusinessCalibrationType calibrationType)
        {
            switch (calibrationType)
            {
                case BusinessCalibrationType.Velocity:
                    return CalibrationType.Velocity;
                case BusinessCalibrationType.Sensitivity:
                    return CalibrationType.Sensitivity;
                case BusinessCalibrationType.WedgeDelay:
                    return CalibrationType.WedgeDelay;
                default:
                    // Every business type except velocity, sensitivity and wedge delay maps to
                    // Sizing.
                    return CalibrationType.Sizing;
            }
        }
    }
}
