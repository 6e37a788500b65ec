/*
 * Extends the ultrasound formation with its internal A-scan window, the synchronized
 * context-and-gate list and the internal C-scan gate accessor.
 */
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.BusinessCore.Calibration.WedgeProfiler;

    internal interface IInternalUltrasoundFormation : IUltrasoundFormation
    {
        IInternalAScanWindow InternalAScanWindow { get; }

        /// <summary>
        /// Contexts and gates kept together in one synchronized list.
        /// </summary>
        ISynchronizedBusinessContextAndGateList ContextsAndGates { get; }
        IInternalCscanGateAccessor InternalGateAccessor { get; }
    }
}
