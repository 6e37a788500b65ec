/*
 * Holds the accept and reset state shared by DAC calibrations of one context group. Reset and
 * AcceptCalibration both clear CanAcceptCalibration, while OnCalibrationChanged lets derived
 * classes re-enable it and marks distance attenuation correction as not calibrated. Leave ends the
 * calibration's life: afterwards EnsureInitialized throws, so derived operations that call it stop
 * working.
 */
using System;

using BaseUtil.Net.Value;
using BaseUtil.Net.Utilities;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal class DacCalibrationBase : ILeavable, IDisposable
    {
        private readonly ObservableValue<bool> _canAcceptCalibration;
        private readonly IInternalPhasedArrayConventionalContextGroup _group;

        /// <summary>
        /// Starts true; only Leave clears it, and nothing sets it back.
        /// </summary>
        private bool _isInitialized = true;

        public IObservableValue<bool> CanAcceptCalibration
        {
            get { return _canAcceptCalibration; }
        }

        protected DacCalibrationBase(IInternalPhasedArrayConventionalContextGroup group)
        {
            _group = group;
            _canAcceptCalibration = InitializeCanAcceptCalibration();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived classes override this to release their own observables and then call this base
        /// version.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _canAcceptCalibration.Dispose();
        }

        public virtual void Reset()
        {
            _group.GroupGain.HasAReferenceGain.Value = false;
            _group.DacCalibrationReporter.SetDistanceAttenuationCorrectionCalibrated(false);
            _canAcceptCalibration.SetValue(false);
        }

        public virtual void AcceptCalibration()
        {
            _group.DacCalibrationReporter.SetDistanceAttenuationCorrectionCalibrated(true);
            _canAcceptCalibration.SetValue(false);
        }

        public event LeavedEventHandler Leaved;

        /// <summary>
        /// Second and later calls return at once; the first disposes through the virtual Dispose,
        /// so derived state goes too, then raises Leaved.
        /// </summary>
        public void Leave()
        {
            if (!_isInitialized)
            {
                return;
            }

            Dispose();
            Leaved?.Invoke();
            _isInitialized = false;
        }

        /// <summary>
        /// Any curve change drops the calibrated flag on the reporter; acceptance is offered only
        /// when the caller says there is something to accept.
        /// </summary>
        protected void OnCalibrationChanged(bool canAcceptCalibration)
        {
            _group.DacCalibrationReporter.SetDistanceAttenuationCorrectionCalibrated(false);
            _canAcceptCalibration.SetValue(canAcceptCalibration);
        }

        protected void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        private static ObservableValue<bool> InitializeCanAcceptCalibration()
        {
            return ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().SetValue(false).SetReadOnly(true).BuildResult();
        }
    }
}
