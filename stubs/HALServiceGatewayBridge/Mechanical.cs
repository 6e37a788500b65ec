// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// mechanical data producer (encoder configuration and reset, digital input data) and the digital
// inputs of the instrument.
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface IMechanicalDataProducer
    {
        EncoderConfig GetEncoderConfig();
        void SetEncoderConfig(EncoderConfig encoderConfig);
        void SetEncoderReset(EncoderReset encoderReset);
        bool ActivateDigitalInputData { set; }
    }

    public enum EncoderType
    {
        Scan,
        Index
    }

    public enum EncoderPaceGeneration
    {
        Direct,
        Quadrature,
        SingleEdge
    }

    public class EncoderInfo
    {
        public bool Enabled { get; set; }
        public EncoderType Type { get; set; }
        public uint DebounceFilter { get; set; }
        public EncoderPaceGeneration PaceGeneration { get; set; }
        public uint Preset { get; set; }
        public bool ResetOnCount { get; set; }
        public uint StepCount { get; set; }
    }

    public class EncoderConfig
    {
        public List<EncoderInfo> Encoders { get; set; }
    }

    public class EncoderReset
    {
        public bool Reset { get; set; }
        public uint EncoderId { get; set; }
    }

    public enum DigitalInputMode
    {
        ReadyAcquisition,
        ExternalPace,
        Preset1,
        Preset2,
        ReadyEncoder,
        EnableFiring,
        PassThruPace
    }

    public interface IDigitalInput
    {
        ISignaler GetSignalerOnRising();
        ISignaler GetSignalerOnFalling();
        void Modes(IEnumerable<DigitalInputMode> modes);
        void Apply();
    }
}
