// Stands in for the acquisition engine's configuration (hardware): the pace source and rate it is
// given, and the throughput limit of the instrument.
namespace Minoza.DataComponent
{
    public sealed class AcquisitionConfigurationStandIn : IAcquisitionConfiguration
    {
        // In millihertz, the unit BusinessCore programs the rate in: 60 Hz.
        private double _rate = 60000;

        public event RateChangedHandler RateChanged;

        public PaceSource PaceSource { get; set; }

        public double Rate
        {
            get => _rate;
            set
            {
                _rate = value;
                RateChanged?.Invoke(value);
            }
        }

        public uint MaxThroughput => 100000000;
    }
}
