// Stands in for the instrument's acquisition unit (hardware): it connects and disconnects and
// hands out a data source that acquires nothing.
namespace Minoza.DataComponent
{
    public sealed class AcquisitionUnitStandIn : IAcquisitionUnit
    {
        public event AcquisitionUnitEventHandler Connected;
        public event AcquisitionUnitEventHandler Disconnected;
        public event AcquisitionUnitErrorHandler ErrorOccured { add { } remove { } }

        public AcquisitionUnitStandIn(string serialNumber, int deviceId)
        {
            SerialNumber = serialNumber;
            DeviceId = deviceId;
        }

        public string SerialNumber { get; }
        public int DeviceId { get; }
        public AcquisitionUnitStatus Status { get; private set; } = AcquisitionUnitStatus.Unconnected;

        public void Connect()
        {
            Status = AcquisitionUnitStatus.Connected;
            Connected?.Invoke(this);
        }

        public void Disconnect()
        {
            Status = AcquisitionUnitStatus.Unconnected;
            Disconnected?.Invoke(this);
        }

        public IAcquisitionUnitSource CreateDataSource() => new SourceStandIn();

        public void Dispose() { }

        private sealed class SourceStandIn : IAcquisitionUnitSource
        {
            public HALServiceGatewayBridge.IAcquisition Acquisition => null;
            public IRawCycleDataSource RawCycleDataSource => null;
            public ISerializableDescription GetDescription() => null;
            public void Dispose() { }
        }
    }
}
