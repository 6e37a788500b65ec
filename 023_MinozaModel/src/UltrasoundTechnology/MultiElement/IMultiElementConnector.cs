/*
 * Connector contract for multi-element equipment. It reports the connected probe and phased-array
 * adapter, or flags unknown equipment, and can configure or disconnect an adapter.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    public interface IMultiElementConnector : IConnector
    {
        bool TryGetConnectedEquipment(out IProbeData probeData, out IPhasedArrayAdapterInformation adapter, out bool isUnknownEquipmentConnected);
        void ConfigureAdapter(IPhasedArrayAdapterInformation adapter);
        void DisconnectAdapter();
    }
}
