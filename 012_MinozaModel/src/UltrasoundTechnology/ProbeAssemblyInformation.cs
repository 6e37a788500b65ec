/*
 * Groups a probe assembly, its identifier and its pulser-change and receiver-change handlers as
 * public mutable fields.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class ProbeAssemblyInformation
    {
        public ProbeAssembly ProbeAssembly;
        public ProbeAssemblyIdentifier ProbeAssemblyIdentifier;
        public ProbeWedgeChangedHandler OnPulserChangedHandler;
        public ProbeWedgeChangedHandler OnReceiverChangedHandler;
    }
}
