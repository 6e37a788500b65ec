/*
 * Adapts a data-layer acquisition configuration to the business-layer interface. Rate reads and
 * writes pass straight through, the pace source is translated between the two enums, and the data
 * layer's rate callback is re-raised as RateChanged with this object as sender.
 */
using Minoza.DataComponent;
using System;

namespace Minoza.BusinessCore
{
    public class AcquisitionConfiguration : IAcquisitionConfiguration
    {
        private readonly DataComponent.IAcquisitionConfiguration _config;

        public event EventHandler RateChanged;

        public double Rate { get => _config.Rate; set => _config.Rate = value; }
        /// <summary>
        /// Any value other than Encoder becomes Timer, in both directions.
        /// </summary>
        public PaceSourceType PaceSourceType { get => _config.PaceSource == PaceSource.Encoder ? PaceSourceType.Encoder : PaceSourceType.Timer; set => _config.PaceSource = value == PaceSourceType.Encoder ? PaceSource.Encoder : PaceSource.Timer; }
        public uint MaxThroughput => _config.MaxThroughput;

        public AcquisitionConfiguration(DataComponent.IAcquisitionConfiguration config)
        {
            _config = config;
            _config.RateChanged += OnRateChanged;
        }

        private void OnRateChanged(double rate)
        {
            RateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
