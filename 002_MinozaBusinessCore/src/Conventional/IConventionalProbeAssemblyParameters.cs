using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Conventional probe assembly parameters
    /// </summary>
    public interface IConventionalProbeAssemblyParameters: IProbeAssemblyParameters, IDisposable
    {
        /// <summary>
        /// Notifies when beam spread was updated.
        /// </summary>
        event Action UpdateBeamSpread;

        /// <summary>
        /// Pulser probe
        /// </summary>
        IConventionalProbe PulserProbe { get; }

        /// <summary>
        /// Optional receiver probe
        /// </summary>
        IConventionalProbe ReceiverProbe { get; }

        /// <summary>
        /// Crossing depth percentage (depends on probe assembly type)
        /// </summary>
        IBoundedValue<double> CrossingDepthPercentage { get; }

        /// <summary>
        /// Crossing depth (depends on probe assembly type)
        /// </summary>
        IBoundedValue<double> CrossingDepth { get; }

        /// <summary>
        /// Indicates if assembly has a receiver
        /// </summary>
        void SetHasReceiver(bool hasReceiver);

        /// <summary>
        /// Sets probe 1 center separation to default for standard pitch catch
        /// </summary>
        void SetDefaultPcsForStandardPitchCatch();
    }
}
