/*
 * Holds the context groups and the available gain capability sets, and creates a factory for a
 * chosen capability set over those groups.
 */
using System.Collections.Generic;
using Minoza.Model;

namespace Minoza.BusinessCore.Calibration
{
    public class TimeCorrectedGainService : ITimeCorrectedGain
    {
        private readonly IEnumerable<IPhasedArrayConventionalContextGroup> _groupList;
        public IReadOnlyList<ITimeCorrectedGainCapabilities> Caps { get; }

        public TimeCorrectedGainService(IEnumerable<IPhasedArrayConventionalContextGroup> groups, IReadOnlyList<ITimeCorrectedGainCapabilities> timeCorrectedGainCaps)
        {
            _groupList = groups;
            Caps = timeCorrectedGainCaps;
        }

        public ITimeCorrectedGainFactory CreateFactory(ITimeCorrectedGainCapabilities caps)
        {
            // The capabilities are cast to the concrete TimeCorrectedGainCapabilities type, so any
            // other implementation of the interface throws InvalidCastException.
            return new TimeCorrectedGainFactory(_groupList, (Capabilities.TimeCorrectedGainCapabilities)caps);
        }
    }
}
