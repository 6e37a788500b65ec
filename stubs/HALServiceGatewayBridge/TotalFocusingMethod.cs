// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// full matrix capture and total focusing method programming of the hardware (captures, columns,
// gain maps, virtual source aperture firing laws), with the data it is given.
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface ITotalFocusingMethodConfiguration
    {
        void ResetContexts();
        void CreateFullMatrixCaptures(List<uint> fullMatrixCaptureIds);
        IFullMatrixCaptureProgrammer GetFullMatrixCaptureProgrammer(List<uint> fullMatrixCaptureIds);
        ITotalFocusingMethodColumnProgrammer GetTotalFocusingMethodColumnProgrammer(List<uint> columnIds);
        void SetVoltageInfiniteResistance(double voltage);
    }

    public interface IFullMatrixCaptureProgrammer
    {
        void SetContexts(Request<FullMatrixCaptureSettings> request);
        void SetAScanStart(Request<FullMatrixCaptureAScanStart> request);
        void SetAScanLength(Request<FullMatrixCaptureAScanLength> request);
        void SetInputGain(Request<FullMatrixCaptureInputGain> request);
        void SetPulseWidth(Request<FullMatrixCapturePulseWidth> request);
        Dictionary<uint, FullMatrixCaptureFilterSelection> GetFilterIdSelection();
        void SetFilterIdSelection(FullMatrixCaptureFilterSelection selection);
        void SetFiringLaws(Request<FullMatrixCaptureVsaFiringLaw> request);
        Dictionary<uint, FullMatrixCaptureVsaDef> GetFmcVsaDef();
        void SetFmcVsaDef(Request<FullMatrixCaptureVsaDef> request);
    }

    public interface ITotalFocusingMethodColumnProgrammer
    {
        void SetColumns(Request<TotalFocusingMethodColumn> request);
        Dictionary<uint, float[]> GetGainMap();
        void SetGainMap(Request<float[]> request);
        void SetGain(Request<double> request);
    }

    public enum FmcModeType
    {
        Fmc,
        Tfm,
        FittedSkewTFM,
        TruncatedTFM,
        XZ,
        QTFM,
        QTFMFast,
        AllToAll,
        Flash,
        HybridMatrix,
        MutualFocusing
    }

    public class FullMatrixCaptureSettings
    {
        public FullMatrixCaptureSettings(List<byte> pulsers, List<byte> receivers, byte decimationFactor, FmcModeType fmcMode)
        {
            Pulsers = pulsers;
            Receivers = receivers;
            DecimationFactor = decimationFactor;
            FmcMode = fmcMode;
        }

        public List<byte> Pulsers { get; }
        public List<byte> Receivers { get; }
        public byte DecimationFactor { get; }
        public FmcModeType FmcMode { get; }
    }

    public class FullMatrixCaptureAScanStart
    {
        public FullMatrixCaptureAScanStart(double start)
        {
            Start = start;
        }

        public double Start { get; }
    }

    public class FullMatrixCaptureAScanLength
    {
        public FullMatrixCaptureAScanLength(double length)
        {
            Length = length;
        }

        public double Length { get; }
    }

    public class FullMatrixCaptureInputGain
    {
        public FullMatrixCaptureInputGain(ushort gain)
        {
            Gain = gain;
        }

        public ushort Gain { get; }
    }

    public class FullMatrixCapturePulseWidth
    {
        public FullMatrixCapturePulseWidth(double width)
        {
            Width = width;
        }

        public double Width { get; }
    }

    public class FullMatrixCaptureFilterSelection
    {
        public ushort DriverValue { get; set; }
    }

    public class FullMatrixCaptureVsaFiringLaw
    {
        public List<byte> PulserElements { get; set; }
        public List<byte> ReceiverElements { get; set; }
        public List<double> PulserDelays { get; set; }
        public uint FiringLawIdx { get; set; }
    }

    public class FullMatrixCaptureVsaDef
    {
        public ushort FirstFiringLawId { get; set; }
        public ushort LastFiringLawId { get; set; }
        public bool IsEnabled { get; set; }
        public ushort FmcContextId { get; set; }
    }

    public enum TfmDataType
    {
        Amplitude,
        Envelope,
        PhaseCoherence
    }

    public class TotalFocusingMethodCoefficient
    {
        public TotalFocusingMethodCoefficient(double[] coefficients, bool isActive)
        {
            Coefficients = coefficients;
            IsActive = isActive;
        }

        public double[] Coefficients { get; }
        public bool IsActive { get; }
    }

    public class TotalFocusingMethodColumn
    {
        public uint CorrespondingFullMatrixCaptureID { get; set; }
        public uint PointQuantity { get; set; }
        public uint FirstRow { get; set; }
        public uint LastRow { get; set; }
        public TfmDataType TfmData { get; set; }
        public double MinimumDepth { get; set; }
        public double MaximumDepth { get; set; }
        public List<TotalFocusingMethodCoefficient> PulserCoefficients { get; set; }
        public List<TotalFocusingMethodCoefficient> ReceiverCoefficients { get; set; }
    }
}
