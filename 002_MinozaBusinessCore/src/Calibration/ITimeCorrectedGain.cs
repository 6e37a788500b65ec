/*
 * Lists the available time-corrected gain capability sets and creates a factory for one chosen
 * set.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Calibration.Dac;

namespace Minoza.BusinessCore.Calibration
{
    public interface ITimeCorrectedGain
    {
        IReadOnlyList<ITimeCorrectedGainCapabilities> Caps { get; }

        ITimeCorrectedGainFactory CreateFactory(ITimeCorrectedGainCapabilities caps);
    }
}
