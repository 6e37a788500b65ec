/*
 * Acquisition configuration with zero maximum throughput and a rate starting at 5000; setting Rate
 * never raises RateChanged, which only the last method raises, with null event arguments.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore
{
    public class NoAcquisitionConfiguration : IAcquisitionConfiguration
    {
        public double Rate { get; set; }
        public event System.EventHandler RateChanged;

        public PaceSourceType PaceSourceType { get; set; }

        public uint MaxThroughput => 0;

        public NoAcquisitionConfiguration()
        {
            Rate = 5000;
        }

        public void UseTheEventSoThatTheCompilerStopsComplainingAboutThisNullImplementation()
        {
            RateChanged?.Invoke(this, null);
        }
    }
}
