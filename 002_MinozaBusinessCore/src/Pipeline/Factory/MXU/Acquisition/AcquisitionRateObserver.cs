/*
 * Copies each acquisition rate change into a sampling configuration. The rate comes from an
 * AcquisitionConfigurationObserver, so it arrives already in kilohertz. The subscription is made
 * in the constructor and removed by Dispose. Dispose does not dispose the observer it was given.
 */
using System;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    #region AcquisitionRateObserver

    internal class AcquisitionRateObserver : IDisposable
    {
        private AcquisitionConfigurationObserver _acquisitionConfigurationObserver;
        private readonly SamplingConfiguration _samplingConfiguration;

        public AcquisitionRateObserver(AcquisitionConfigurationObserver acquisitionConfigurationObserver, 
            SamplingConfiguration samplingConfiguration)
        {
            _acquisitionConfigurationObserver = acquisitionConfigurationObserver;
            _samplingConfiguration = samplingConfiguration;
            _acquisitionConfigurationObserver.RateChanged += OnAcquisitionRateChanged;
        }

        /// <summary>
        /// Nothing is written until the first change event, so the sampling configuration keeps
        /// whatever rate it had at construction.
        /// </summary>
        private void OnAcquisitionRateChanged(double rate)
        {
            _samplingConfiguration.AcquisitionRate = rate;

        }

        public void Dispose()
        {
            if(_acquisitionConfigurationObserver == null)
            {
                return;
            }
            _acquisitionConfigurationObserver.RateChanged -= OnAcquisitionRateChanged;
            _acquisitionConfigurationObserver = null;
        }
    }

    #endregion
}
