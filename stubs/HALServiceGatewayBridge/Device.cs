// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// instrument device and its ultrasound data producer, which hands out the conventional, phased
// array and total focusing method programmers and holds the acquisition pipeline settings.
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface IDevice
    {
        IUltrasoundDataProducer GetUltrasoundDataProducer();
        IMechanicalDataProducer GetMechanicalDataProducer();
        IReadOnlyDictionary<ushort, IPhasedArrayConnector> GetPhasedArrayConnectors();
        string GetDriverConfiguration();
    }

    public interface IUltrasoundDataProducer
    {
        IUltrasoundProducerConfiguration Configuration { get; }
        ITotalFocusingMethodConfiguration TotalFocusingMethodConfiguration { get; }
        AcquisitionPipelineConfig AcquisitionPipelineConfig { set; }
        InterleaveMode InterleaveMode { get; set; }
        AcquisitionDataFrameHeaderConfig AcquisitionDataFrameHeaderConfig { set; }
    }

    public interface IUltrasoundProducerConfiguration
    {
        IConventionalConfig ConventionalConfig { get; }
        IPhasedArrayConfig PhasedArrayConfig { get; }
        void Reset();
    }

    public interface IConventionalConfig
    {
        IConventionalProgramming GetProgrammer(List<ushort> contextIds);
        IReadOnlyList<UTProbeMode> GetProbeModes();
        void SetProbeMode(int channelId, UTProbeMode probeMode);
    }

    public interface IPhasedArrayConfig
    {
        IPhasedArrayProgramming GetProgrammer(List<ushort> contextIds);
    }

    public enum UTProbeMode
    {
        UtPulseEcho,
        UtPitchCatch
    }

    public class AcquisitionPipelineConfig
    {
        public bool AScan { get; set; }
        public bool CScan { get; set; }
        public bool TotalFocusingMethodScan { get; set; }
        public bool DigitalInput { get; set; }
        public bool Encoder { get; set; }
    }

    public enum InterleaveType
    {
        InterleaveNone,
        InterleaveEnableHO
    }

    public class InterleaveMode
    {
        public InterleaveType interleaveType;
    }

    public class AcquisitionDataFrameHeaderConfig
    {
        public bool DataHeaderEnabled { get; set; }
    }
}
