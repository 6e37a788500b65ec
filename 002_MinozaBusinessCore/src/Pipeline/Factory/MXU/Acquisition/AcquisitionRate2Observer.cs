/*
 * Keeps the publish parameters of a sampling configuration in step with the acquisition rate. Each
 * rate change raised by an AcquisitionConfigurationObserver rebuilds the parameters from a fixed
 * output rate. Dispose only unsubscribes; the observer passed in is neither disposed nor owned.
 */
using Minoza.DataComponent.ProcessConfiguration;
using System;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    #region AcquisitionRate2Observer

    internal class AcquisitionRate2Observer : IDisposable
    {
        private AcquisitionConfigurationObserver _acquisitionConfigurationObserver;
        private readonly SamplingConfiguration2 _samplingConfiguration;
        /// <summary>
        /// Fixed for the lifetime of the instance and used as the first publish parameter on every
        /// rate change.
        /// </summary>
        private readonly double _outputRate;

        public AcquisitionRate2Observer(AcquisitionConfigurationObserver acquisitionConfigurationObserver,
            SamplingConfiguration2 samplingConfiguration, double outputRate)
        {
            _acquisitionConfigurationObserver = acquisitionConfigurationObserver;
            _samplingConfiguration = samplingConfiguration;
            _outputRate = outputRate;
            _acquisitionConfigurationObserver.RateChanged += OnAcquisitionRateChanged;
        }

        /// <summary>
        /// The incoming rate is the kilohertz value from AcquisitionConfigurationObserver.Rate. An
        /// output rate of 60 with a rate of 2 publishes (60, 30). A rate of 0 gives an infinite
        /// ratio by double division.
        /// </summary>
        private void OnAcquisitionRateChanged(double rate)
        {
            _samplingConfiguration.Params = new SamplingConfiguration2.PublishParam(_outputRate, _outputRate / rate);

        }

        public void Dispose()
        {
            // Nulling the reference below makes repeated Dispose calls no-ops.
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
