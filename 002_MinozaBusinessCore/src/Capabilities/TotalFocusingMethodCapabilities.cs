using System;
using BaseUtil.Net.Interval;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Capabilities
{
    /// <summary>
    /// Total Focusing Method technology capabilities
    /// </summary>
    public class TotalFocusingMethodCapabilities
    {
        /// <summary>
        /// Gets the context quantity interval
        /// </summary>
        public SimpleInterval<uint> ContextQuantityInterval { get; }

        /// <summary>
        /// Gets the pulser quantity interval
        /// </summary>
        public SimpleInterval<uint> PulserQuantityInterval { get; }

        /// <summary>
        /// Gets the receiver quantity interval
        /// </summary>
        public SimpleInterval<uint> ReceiverQuantityInterval { get; }

        /// <summary>
        /// Gets the count in scan computation zone interval
        /// </summary>
        public SimpleInterval<uint> CountInScanComputationZoneInterval { get; }

        /// <summary>
        /// Gets the count in index computation zone interval
        /// </summary>
        public SimpleInterval<uint> CountInIndexComputationZoneInterval { get; }

        /// <summary>
        /// Gets the count in depth computation zone interval
        /// </summary>
        public SimpleInterval<uint> CountInDepthComputationZoneInterval { get; }

        /// <summary>
        /// Gets the count in depth computation zone resolution
        /// </summary>
        public uint CountInDepthComputationZoneResolution { get; }

        /// <summary>
        /// Gets the coefficient quantity by delay interval
        /// </summary>
        public SimpleInterval<uint> CoefficientQuantityByDelayInterval { get; }
        
        /// <summary>
        /// Gets the gain interval
        /// </summary>
        public SimpleInterval<double> GainInterval { get; }

        /// <summary>
        /// Gets the gain resolution
        /// </summary>
        public double GainResolution { get; }

        /// <summary>
        /// Initializes an instance of <see cref="TotalFocusingMethodCapabilities"/>.
        /// </summary>
        /// <param name="hsgTotalFocusingMethodCapabilities">HSG total focusing method capabilities details</param>
        public TotalFocusingMethodCapabilities(ITotalFocusingMethodCapabilities hsgTotalFocusingMethodCapabilities)
        {
            // Rejects null before any hardware value is read.
            if (hsgTotalFocusingMethodCapabilities == null)
            {
                throw new ArgumentNullException(nameof(hsgTotalFocusingMethodCapabilities));
            }

            // Context quantity range is fixed and does not depend on the hardware.
            ContextQuantityInterval = new SimpleInterval<uint>(1, 1024);
            // The casts to uint wrap a negative hardware value into a very large bound instead of
            // throwing.
            PulserQuantityInterval = new SimpleInterval<uint>(1, (uint)hsgTotalFocusingMethodCapabilities.MaximumElementQuantity);
            ReceiverQuantityInterval = new SimpleInterval<uint>(1, (uint)hsgTotalFocusingMethodCapabilities.MaximumElementQuantity);
            // Only one point is allowed along the scan axis of the computation zone.
            CountInScanComputationZoneInterval = new SimpleInterval<uint>(1, 1);
            CountInIndexComputationZoneInterval = new SimpleInterval<uint>(64, 1024);
            // Depth count must be at least 64 and is constrained to steps of 8 by the resolution
            // below.
            CountInDepthComputationZoneInterval = new SimpleInterval<uint>(64, (uint)hsgTotalFocusingMethodCapabilities.MaximumRowQuantity);
            CountInDepthComputationZoneResolution = 8;
            CoefficientQuantityByDelayInterval = new SimpleInterval<uint>(1, (uint)hsgTotalFocusingMethodCapabilities.MaximumCoefficientQuantityByDelay);
            // Gain range 0 to 80 in steps of 0.1 is fixed, not read from the hardware.
            GainInterval = new SimpleInterval<double>(0, 80);
            GainResolution = 0.1;
        }
    }
}
