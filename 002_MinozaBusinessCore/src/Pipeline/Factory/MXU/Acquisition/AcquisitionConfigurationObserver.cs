/*
 * Relays rate changes from an acquisition configuration to its own subscribers as kilohertz
 * values. It subscribes in the constructor. Dispose is the only place that unsubscribes.
 */
using BaseUtil.Net.Unit;
using Minoza.DataComponent;
using System;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    #region AcquisitionConfigurationObserver

    internal class AcquisitionConfigurationObserver : IDisposable
    {
        public event Action<double> RateChanged;
        private DataComponent.IAcquisitionConfiguration _acquisitionConfiguration;

        public double Rate
        {
            get
            {
                // Reads the configuration's rate on every call and converts it from hertz to
                // kilohertz, so 2000 Hz is returned as 2.
                return UnitUtils.Convert(_acquisitionConfiguration.Rate, UnitType.Hertz, UnitType.Kilohertz);
            }
        }

        public AcquisitionConfigurationObserver(DataComponent.IAcquisitionConfiguration acquisitionConfiguration)
        {
            _acquisitionConfiguration = acquisitionConfiguration;
            _acquisitionConfiguration.RateChanged += OnRateChanged;
        }

        /// <summary>
        /// The incoming value is ignored; subscribers get the re-read, converted Rate instead.
        /// </summary>
        private void OnRateChanged(double rate)
        {
            RateChanged?.Invoke(Rate);
        }

        public void Dispose()
        {
            // A second Dispose call returns here, so unsubscribing happens at most once.
            if(_acquisitionConfiguration == null)
            {
                return;
            }
            _acquisitionConfiguration.RateChanged -= OnRateChanged;
            _acquisitionConfiguration = null;
        }
    }

    #endregion
}
