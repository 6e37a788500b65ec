using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// The basic operational information the acquisition configuration
    /// </summary>
    public interface IAcquisitionConfiguration
    {
        /// <summary>
        /// Set the acquisition rate
        /// </summary>
        double Rate { get; set; }

        /// <summary>
        /// Notifies when the rate is changed
        /// </summary>

        event System.EventHandler RateChanged;

        /// <summary>
        /// Sets the source for pace generation
        /// </summary>
        PaceSourceType PaceSourceType { get; set; }

        /// <summary>
        /// Gets the maximum throughput from device (physical limitation)
        /// </summary>
        uint MaxThroughput { get; }
    }
}
