/*
 * Declares a callback in the try-pattern shape that finds the positioning of a probe assembly's
 * pulser or receiver.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.BusinessCore.Mechanical;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    delegate Boolean GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, Boolean isReceiver, out IProbePositioning probePositioning);
}
