// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// capabilities the hardware advertises (conventional, phased array, full matrix capture, total
// focusing method, filters, TCG, pulser voltages), in the hardware's units (nanoseconds, tenths
// of a decibel, millihertz).
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface IUltrasoundCapability
    {
        IAScanInfo AScan();
        ICScanInfo CScan();
        IPulsersInfo Pulsers();
        double MaxGain();
        double GainCountStepByDB();
        IAverageInfo Average();
        IFiltersInfo Filters();
        ITCGInfo TCG();
        IPrfLimits PrfLimits();
        IEncodersInfo Encoders();
    }

    public interface IAScanInfo
    {
        IRangeInfo Range();
        uint MinSamplesQty();
        uint MaxSamplesQty();
        uint MaxDecimationFactor();
        uint MaxCompressionFactor();
        uint MaxRFCompressionFactor();
        bool IsAscanVideoSupported();
        uint SamplesResolution();
    }

    public interface ICScanInfo
    {
        IRangeInfo Range();
    }

    public interface IRangeInfo
    {
        double MinimumStart();
        double MaximumStart();
        double MinimumRange();
        double MaximumRange();
    }

    public interface IPulsersInfo
    {
        double MinimumPulseWidthValue();
        double MaximumPulseWidthValue();
        double MaximumPulserDelay();
        IVoltageMap Voltages();
    }

    public interface IVoltageMap
    {
        IEnumerable<double> GetVoltages();
        uint FindVoltageCode(double voltage);
    }

    public enum Factor
    {
        AVG_FACTOR_1,
        AVG_FACTOR_2,
        AVG_FACTOR_4,
        AVG_FACTOR_8,
        AVG_FACTOR_16,
        AVG_FACTOR_32,
        AVG_FACTOR_64
    }

    public interface IAverageInfo
    {
        Factor MaxAverageFactor();
    }

    public interface IFiltersInfo
    {
        IUTBandPassInfo AnalogBandPass();
        IUTBandPassInfo DigitalBandPass();
    }

    public interface IUTBandPassInfo
    {
        bool IsSupported();
        IEnumerable<IFilterInfo> Filters();
    }

    public static class FilterTypes
    {
        public const ushort NONE = 0;
        public const ushort BANDPASS = 1;
        public const ushort LOWPASS = 2;
        public const ushort HIGHPASS = 3;
    }

    public enum FilterCharacterization
    {
        TOFD_GAIN,
        ForEngineeringTest
    }

    public interface IFilterInfo
    {
        ushort Type();
        ushort CorrespondingDrvValue();
        double CenterFreq();
        double CutOffFreqFirst();
        double CutOffFreqSecond();
        IReadOnlyCollection<FilterCharacterization> Characterization();
    }

    public interface ITCGInfo
    {
        IReadOnlyList<ITCGDefInfo> TCGDef();
    }

    public interface ITCGDefInfo
    {
        uint UniqueId();
        double MaxGain();
        double MinGain();
        int DriverPointsQty();
        int HardwarePointsQty();
        double SlopeMax();
        double TimeStepMin();
        bool IsFirstPointTimeFixed();
        bool IsFirstPointGainFixed();
        double DelayOnGate0Min();
        double DelayOnMainBangMin();
    }

    public interface IPrfLimits
    {
        double MilliHertzAbsoluteMinPrf();
        double MilliHertzAbsoluteMaxPrf();
    }

    public interface IEncodersInfo
    {
        uint EncoderQty();
        uint MaxEncoderDivider();
        IEnumerable<double> DebounceFilterValue();
    }

    public interface IPhasedArrayCapability
    {
        int PaContextQty();
        IUltrasoundCapability UTCapabilities();
        IReceiversInfo Receivers();
        double TxRxMaxDelay();
        IPAGainLimits PAGainLimits();
        IReadOnlyList<IPhasedArrayConnectorCapability> PhasedArrayConnectorsCapabilities();
    }

    public interface IReceiversInfo
    {
        double MaximumReceiverDelay();
    }

    public interface IPAGainLimits
    {
        double MinPAGain();
    }

    public enum PhasedArrayConnectorMode
    {
        ConventionalOnly,
        ConventionalAndPhasedArray,
        PitchCatch,
        TransceiverMultiplexer
    }

    public interface IPhasedArrayConnectorCapability
    {
        int GetChannelQuantity();
        int GetElementQuantity();
        PhasedArrayConnectorMode GetMode();
    }

    public interface IFullMatrixCaptureCapabilities
    {
        IReadOnlyList<FullMatrixCaptureVoltage> AvailableVoltages { get; }
        ushort MaximumElementQuantity { get; }
        double MinimumPulseWidth { get; }
        double MaximumPulseWidth { get; }
        double ResolutionPulseWidth { get; }
        double MinimumGain { get; }
        double MaximumGain { get; }
        double ResolutionGain { get; }
        double MinimumAScanStart { get; }
        double MaximumAScanStart { get; }
        double ResolutionAScanStart { get; }
        double MinimumAScanLength { get; }
        double MaximumAScanLength { get; }
        double ResolutionAScanLength { get; }
        uint MaximumDecimationFactor { get; }
        uint MaximumTotalFocusingMethodColumnQuantity { get; }
        uint MaximumFullMatrixCaptureContextQuantity { get; }
        List<AvailableFmcMode> AvailableFMCMode { get; }
    }

    public class FullMatrixCaptureVoltage
    {
        public double VoltageValue { get; set; }
    }

    public class AvailableFmcMode
    {
        public FmcModeType FmcMode { get; set; }
    }

    public interface IFullMatrixCaptureVsaCapabilities
    {
        bool IsVsaSupported { get; }
        ushort MaximumElementQuantity { get; }
        ushort MaximumFiringLawQuantity { get; }
    }

    public enum FmcFilterType
    {
        None,
        BandPass,
        LowPass,
        HighPass
    }

    public class FullMatrixCaptureFilterDef
    {
        public ushort DriverValue { get; set; }
        public FmcFilterType Type { get; set; }
        public double[] CutOffFreq { get; set; }
        public double CenterFreq { get; set; }
    }

    public interface IFullMatrixCaptureFilterCapabilities
    {
        uint Quantity { get; }
        IReadOnlyList<FullMatrixCaptureFilterDef> FilterDefinition { get; }
    }

    public interface ITotalFocusingMethodCapabilities
    {
        ushort MaximumElementQuantity { get; }
        ushort MaximumRowQuantity { get; }
        ushort MaximumCoefficientQuantityByDelay { get; }
    }
}
