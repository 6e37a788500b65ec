// What a 32:128 phased array instrument advertises through the hardware service gateway, read by the
// application before it builds BusinessCore's DeviceCapabilities: plain values in the hardware's
// units (nanoseconds, tenths of a decibel, millidecibels for the TCG point gains, millihertz, hertz,
// volts).
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public sealed class UltrasoundCapability : IUltrasoundCapability, IAScanInfo, ICScanInfo, IRangeInfo, IPulsersInfo,
        IVoltageMap, IAverageInfo, IFiltersInfo, ITCGInfo, IPrfLimits, IEncodersInfo
    {
        private static readonly double[] VoltageValues = { 40, 80, 115 };

        public IAScanInfo AScan() => this;
        public ICScanInfo CScan() => this;
        public IPulsersInfo Pulsers() => this;
        public double MaxGain() => 800;
        public double GainCountStepByDB() => 10;
        public IAverageInfo Average() => this;
        public IFiltersInfo Filters() => this;
        public ITCGInfo TCG() => this;
        public IPrfLimits PrfLimits() => this;
        public IEncodersInfo Encoders() => this;

        public IRangeInfo Range() => this;
        public uint MinSamplesQty() => 16;
        public uint MaxSamplesQty() => 16384;
        public uint MaxDecimationFactor() => 16;
        public uint MaxCompressionFactor() => 64;
        public uint MaxRFCompressionFactor() => 64;
        public bool IsAscanVideoSupported() => true;
        public uint SamplesResolution() => 1;

        public double MinimumStart() => 0;
        public double MaximumStart() => 1000000;
        public double MinimumRange() => 10;
        public double MaximumRange() => 1000000;

        public double MinimumPulseWidthValue() => 25;
        public double MaximumPulseWidthValue() => 500;
        public double MaximumPulserDelay() => 10240;
        public IVoltageMap Voltages() => this;
        public IEnumerable<double> GetVoltages() => VoltageValues;
        public uint FindVoltageCode(double voltage) => (uint)System.Array.IndexOf(VoltageValues, voltage);

        public Factor MaxAverageFactor() => Factor.AVG_FACTOR_16;

        public IUTBandPassInfo AnalogBandPass() => new BandPass();
        public IUTBandPassInfo DigitalBandPass() => new BandPass();

        public IReadOnlyList<ITCGDefInfo> TCGDef() => new ITCGDefInfo[] { new TcgDefinition() };

        public double MilliHertzAbsoluteMinPrf() => 1000;
        public double MilliHertzAbsoluteMaxPrf() => 20000000;

        public uint EncoderQty() => 2;
        public uint MaxEncoderDivider() => 65536;
        public IEnumerable<double> DebounceFilterValue() => new double[] { 0, 156250, 1250000 };
    }

    public sealed class BandPass : IUTBandPassInfo
    {
        public bool IsSupported() => true;

        public IEnumerable<IFilterInfo> Filters() => new IFilterInfo[]
        {
            new BandPassFilter(500000, 20000000, 10000000),
            new BandPassFilter(2000000, 8500000, 5000000),
        };
    }

    public sealed class BandPassFilter : IFilterInfo
    {
        private readonly double _lower;
        private readonly double _upper;
        private readonly double _center;

        public BandPassFilter(double lower, double upper, double center)
        {
            _lower = lower;
            _upper = upper;
            _center = center;
        }

        public ushort Type() => FilterTypes.BANDPASS;
        public ushort CorrespondingDrvValue() => 0;
        public double CenterFreq() => _center;
        public double CutOffFreqFirst() => _lower;
        public double CutOffFreqSecond() => _upper;
        public IReadOnlyCollection<FilterCharacterization> Characterization() => new FilterCharacterization[0];
    }

    public sealed class TcgDefinition : ITCGDefInfo
    {
        public uint UniqueId() => 0;
        public double MaxGain() => 40000;
        public double MinGain() => -40000;
        public int DriverPointsQty() => 32;
        public int HardwarePointsQty() => 32;
        public double SlopeMax() => 40;
        public double TimeStepMin() => 10;
        public bool IsFirstPointTimeFixed() => false;
        public bool IsFirstPointGainFixed() => false;
        public double DelayOnGate0Min() => 0;
        public double DelayOnMainBangMin() => 0;
    }

    public sealed class PhasedArrayCapability : IPhasedArrayCapability, IReceiversInfo, IPAGainLimits, IPhasedArrayConnectorCapability
    {
        private readonly UltrasoundCapability _ultrasound = new UltrasoundCapability();

        public int PaContextQty() => 1024;
        public IUltrasoundCapability UTCapabilities() => _ultrasound;
        public IReceiversInfo Receivers() => this;
        public double TxRxMaxDelay() => 20000;
        public IPAGainLimits PAGainLimits() => this;
        public IReadOnlyList<IPhasedArrayConnectorCapability> PhasedArrayConnectorsCapabilities() => new IPhasedArrayConnectorCapability[] { this };

        public double MaximumReceiverDelay() => 10240;
        public double MinPAGain() => 0;

        public int GetChannelQuantity() => 32;
        public int GetElementQuantity() => 128;
        public PhasedArrayConnectorMode GetMode() => PhasedArrayConnectorMode.ConventionalAndPhasedArray;
    }

    public sealed class FullMatrixCaptureCapabilities : IFullMatrixCaptureCapabilities, IFullMatrixCaptureVsaCapabilities,
        IFullMatrixCaptureFilterCapabilities, ITotalFocusingMethodCapabilities
    {
        public IReadOnlyList<FullMatrixCaptureVoltage> AvailableVoltages { get; } = new[] { new FullMatrixCaptureVoltage { VoltageValue = 40 }, new FullMatrixCaptureVoltage { VoltageValue = 80 } };
        public ushort MaximumElementQuantity => 64;
        public double MinimumPulseWidth => 25;
        public double MaximumPulseWidth => 500;
        public double ResolutionPulseWidth => 2.5;
        public double MinimumGain => 0;
        public double MaximumGain => 800;
        public double ResolutionGain => 1;
        public double MinimumAScanStart => 0;
        public double MaximumAScanStart => 1000000;
        public double ResolutionAScanStart => 10;
        public double MinimumAScanLength => 100;
        public double MaximumAScanLength => 100000;
        public double ResolutionAScanLength => 10;
        public uint MaximumDecimationFactor => 16;
        public uint MaximumTotalFocusingMethodColumnQuantity => 1024;
        public uint MaximumFullMatrixCaptureContextQuantity => 4;
        public List<AvailableFmcMode> AvailableFMCMode { get; } = new List<AvailableFmcMode> { new AvailableFmcMode { FmcMode = FmcModeType.Fmc }, new AvailableFmcMode { FmcMode = FmcModeType.Tfm } };

        public bool IsVsaSupported => false;
        public ushort MaximumFiringLawQuantity => 128;

        public uint Quantity => 0;
        public IReadOnlyList<FullMatrixCaptureFilterDef> FilterDefinition { get; } = new FullMatrixCaptureFilterDef[0];

        public ushort MaximumRowQuantity => 1024;
        public ushort MaximumCoefficientQuantityByDelay => 4;
    }
}
