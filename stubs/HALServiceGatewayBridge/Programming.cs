// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// per-context programming interface of the ultrasound hardware, with its requests (one entry a
// data layer context, in order) and answers (entries keyed by data layer context id).
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface IProgramming
    {
        AScanConfigAnswer GetAScanConfig();
        void SetAScanConfig(AScanConfigRequest request);
        AScanLengthAnswer GetAScanLength();
        void SetAScanLength(AScanLengthRequest request);
        AScanStartAnswer GetAScanStart();
        void SetAScanStart(AScanStartRequest request);
        GateConfigAnswer GetGateConfig(ushort gateID);
        void SetGateConfig(ushort gateID, GateConfigRequest request);
        GateLengthAnswer GetGateLength(ushort gateID);
        void SetGateLength(ushort gateID, GateLengthRequest request);
        GateStartAnswer GetGateStart(ushort gateID);
        void SetGateStart(ushort gateID, GateStartRequest request);
        FilterInformationAnswer GetFilterInformation();
        void SetFilterInformation(FilterInformationRequest request);
        InterpolationConfigAnswer GetInterpolationConfig();
        void SetInterpolationConfig(InterpolationConfigRequest request);
        TCGPointsAnswer GetTcgPoints();
        void SetTcgPoints(TCGPointsRequest points);
        IReadOnlyList<ushort> GetContextIds();
    }

    public interface IConventionalProgramming : IProgramming
    {
        void SetConventionalVoltage(byte voltageCode);
    }

    public interface IPhasedArrayProgramming : IProgramming
    {
        void SetPhasedArrayVoltage(byte voltageCode);
    }

    public class Request<T> : List<T>
    {
    }

    public class AScanConfigRequest
    {
    }

    public class AScanConfigAnswer
    {
    }

    public class AScanLengthInfo
    {
        public double Range { get; set; }
        public uint PointQuantity { get; set; }
        public uint CompressionFactor { get; set; }
    }

    public class AScanLengthRequest : Request<AScanLengthInfo>
    {
    }

    public class AScanLengthAnswer : Dictionary<ushort, AScanLengthInfo>
    {
    }

    public class AScanStart
    {
        public double Start { get; set; }
    }

    public class AScanStartRequest : Request<AScanStart>
    {
    }

    public class AScanStartAnswer : Dictionary<ushort, AScanStart>
    {
    }

    public class GateLevel
    {
        public uint Threshold { get; set; }
    }

    public static class GateThresholdMode
    {
        public enum Enum
        {
            AbsolutePositiveAmplitude,
            AbsoluteNegativeAmplitude,
            AbsolutePositiveOrNegativeAmplitude
        }
    }

    public static class DataSize
    {
        public enum Enum
        {
            _8Bits,
            _10Bits,
            _12Bits,
            _16Bits
        }
    }

    public class GateConfig
    {
        public List<GateLevel> GateLevels { get; set; }
        public GateThresholdMode.Enum ThresholdMode { get; set; }
        public DataSize.Enum AmplitudeDataSize { get; set; }
    }

    public class GateConfigRequest : Request<GateConfig>
    {
    }

    public class GateConfigAnswer : Dictionary<ushort, GateConfig>
    {
    }

    public class GateStart
    {
        public double Start { get; set; }
    }

    public class GateStartRequest : Request<GateStart>
    {
    }

    public class GateStartAnswer : Dictionary<ushort, GateStart>
    {
    }

    public class GateLength
    {
        public double Length { get; set; }
    }

    public class GateLengthRequest : Request<GateLength>
    {
    }

    public class GateLengthAnswer : Dictionary<ushort, GateLength>
    {
    }

    public class FilterInformationRequest : Request<IFilterInfo>
    {
    }

    public class FilterInformationAnswer : Dictionary<ushort, IFilterInfo>
    {
    }

    public enum AScanDownScaling
    {
        None,
        Half
    }

    public class InterpolationConfig
    {
        public bool Enabled { get; set; }
        public uint InterpolationFactor { get; set; }
        public AScanDownScaling Downscaling { get; set; }
    }

    public class InterpolationConfigRequest : Request<InterpolationConfig>
    {
    }

    public class InterpolationConfigAnswer : Dictionary<ushort, InterpolationConfig>
    {
    }

    public static class Synchro
    {
        public enum Enum
        {
            Main,
            Synchro
        }
    }

    public class SynchroConfig
    {
        public byte Gate { get; set; }
        public Synchro.Enum Type { get; set; }
    }

    public class TCGPoint
    {
        public int Time { get; set; }
        public double Gain { get; set; }
    }

    public class TCGPoints
    {
        public bool Enabled { get; set; }
        public int Delay { get; set; }
        public byte TCGIndex { get; set; }
        public SynchroConfig SynchroGate { get; set; }
        public List<TCGPoint> Points { get; set; }
    }

    public class TCGPointsRequest : Request<TCGPoints>
    {
    }

    public class TCGPointsAnswer : Dictionary<ushort, TCGPoints>
    {
    }
}
