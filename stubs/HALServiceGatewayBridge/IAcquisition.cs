// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// acquisition handle of a hardware data source and the handler types it takes. File sources hand
// out none; BusinessCore's test proxy forwards every member to the real handle.
using System;

namespace HALServiceGatewayBridge
{
    public interface IAcquisition : IDisposable
    {
        delegate void AcquisitionRateChangeHandler();

        void Start();
        void Stop();
        double MaxDataPersistence { get; }
        double Throughput { get; }
        double CycleSize { get; }
        bool IsRunning { get; }
        ICycleDataFinder CycleDataFinder { get; }
        ICycleDataClient CycleDataClient { set; }
        IExceptionHandler ExceptionHandler { set; }
        AcquisitionRateChangeHandler AcquisitionRateChangedHandler { set; }
        uint IntegrityValidationErrorLevel { get; set; }
        PrfConfig PrfConfig { get; set; }
        AcquisitionRate AcquisitionRate { get; set; }
        ICycleDataReader CreateCycleDataReader(double persistency);
        ICycleData GetEmptyCycleData();
        bool IsDataClientSupported();
        bool IsReaderSupported();
    }

    public interface ICycleData
    {
    }

    public interface ICycleDataFinder
    {
    }

    public interface ICycleDataClient
    {
    }

    public interface ICycleDataReader
    {
    }

    public interface IExceptionHandler
    {
    }

    public class PrfConfig
    {
    }

    public class AcquisitionRate
    {
    }
}
