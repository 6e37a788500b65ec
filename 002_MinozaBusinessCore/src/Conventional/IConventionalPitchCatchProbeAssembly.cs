/*
 * Declares a pitch-catch probe assembly built from a pulser and a receiver conventional probe. It
 * adds crossing depth values, probe replacement for either side, a receiver presence flag, and
 * events for beam spread and probe center separation changes.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup.Conventional;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalPitchCatchProbeAssembly : IPitchCatchProbeAssembly, IDisposable
    {
        IConventionalProbe PulserProbe { get; }
        IConventionalProbe ReceiverProbe { get; }
        IBoundedValue<double> CrossingDepthPercentage { get; }
        IBoundedValue<double> CrossingDepth { get; }

        event Action UpdateBeamSpread;
        event Action<IConventionalPitchCatchProbeAssembly> ProbeCenterSeparationChanged;

        void ChangePulserProbe(IConventionalProbe pulserProbe);
        void ChangeReceiverProbe(IConventionalProbe receiverProbe);
        void SetHasReceiver(bool hasReceiver);
        /// <summary>
        /// Sets the assembly's probe center separation for a standard pitch-catch arrangement.
        /// </summary>
        void SetDefaultPcsForStandardPitchCatch();
    }
}
