/*
 * Try-style lookup that returns whether a connector's pulser or receiver side has a positioning,
 * and outputs it.
 */
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal delegate bool GetProbePositioning(ConnectorIdentifier connectorIdentifier, bool isReceiver, out IProbePositioning probePositioning);
}
