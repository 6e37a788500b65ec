// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the total focusing
// method facade, its grids, the virtual source aperture setup and the results it returns
// (TfmCalculation.cs computes the delays; the zone of influence is not written yet).
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FoundationCLI.Geometry3D;

namespace DelayCalculatorCLI
{
    /// <summary>
    /// The points of a zone: scan and depth axes, plus the index axis of the derived grid.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GridInformationParallel))]
    [XmlInclude(typeof(GridInformationCylindrical))]
    public abstract class GridInformation
    {
        public double MinScan { get; set; }
        public double MaxScan { get; set; }
        public uint ResolutionScan { get; set; }
        public double MinDepth { get; set; }
        public double MaxDepth { get; set; }
        public uint ResolutionDepth { get; set; }
    }

    [Serializable]
    public class GridInformationParallel : GridInformation
    {
        public double MinIndex { get; set; }
        public double MaxIndex { get; set; }
        public uint ResolutionIndex { get; set; }
    }

    [Serializable]
    public class GridInformationCylindrical : GridInformation
    {
        public double MinAngle { get; set; }
        public double MaxAngle { get; set; }
        public uint ResolutionAngle { get; set; }
        public double OuterRadius { get; set; }
    }

    [Serializable]
    public class VirtualSourceApertureSetup
    {
        public double AngleStart { get; set; }
        public double AngleStop { get; set; }
        public double AngleStep { get; set; }
        public uint BeamQuantity { get; set; }
        public byte FirstElementID { get; set; }
        public byte NumberOfActiveElements { get; set; }
        public double SpecimenVelocity { get; set; }
        public double WedgeVelocity { get; set; }
    }

    /// <summary>
    /// The emitter delays of one virtual source law.
    /// </summary>
    public class VirtualSourceApertureLaw
    {
        public List<Elements> ElementDelays { get; set; } = new List<Elements>();
    }

    /// <summary>
    /// The smallest and largest delay (Item1, Item2) in transmission and in reception.
    /// </summary>
    public class PairBoundsDelays
    {
        private readonly Tuple<double, double> _transmission;
        private readonly Tuple<double, double> _reception;

        public PairBoundsDelays() : this(Tuple.Create(0.0, 0.0), Tuple.Create(0.0, 0.0))
        {
        }

        public PairBoundsDelays(Tuple<double, double> transmission, Tuple<double, double> reception)
        {
            _transmission = transmission;
            _reception = reception;
        }

        public Tuple<double, double> GetBounds(TransmitReceiveMode mode)
        {
            return mode == TransmitReceiveMode.Transmission ? _transmission : _reception;
        }
    }

    /// <summary>
    /// Which grid index columns the rays reach.
    /// </summary>
    public class ReachableStatus
    {
        private readonly bool[] _reachable;

        public ReachableStatus(bool[] reachableByIndex)
        {
            _reachable = reachableByIndex;
        }

        public bool IsEntireReachable()
        {
            return Array.TrueForAll(_reachable, r => r);
        }

        public bool IsEntireUnreachable()
        {
            return Array.TrueForAll(_reachable, r => !r);
        }

        public double GetMinIndexReachable()
        {
            return Array.IndexOf(_reachable, true);
        }

        public double GetMaxIndexReachable()
        {
            return Array.LastIndexOf(_reachable, true);
        }
    }

    public class PairReachableStatus
    {
        private readonly ReachableStatus _transmission;
        private readonly ReachableStatus _reception;

        public PairReachableStatus(ReachableStatus transmission, ReachableStatus reception)
        {
            _transmission = transmission;
            _reception = reception;
        }

        public ReachableStatus GetReachableStatus(TransmitReceiveMode mode)
        {
            return mode == TransmitReceiveMode.Transmission ? _transmission : _reception;
        }
    }

    public interface ITFMDelayCalculatorFacade
    {
        void SetConfiguration(TfmSetup setup);

        IPairCoefficients CalculateCoefficientsTFMDelays(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            out PairReachableStatus pairReachableStatus);

        IPairCoefficients CalculateCoefficientsVsaDelays(GridInformation grid, PairRayInformation pairRayInformation, VirtualSourceApertureSetup vsaSetup,
            out PairReachableStatus pairReachableStatus);

        PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(IPairCoefficients pairCoefficients, GridInformation grid);

        VirtualSourceApertureLaw[] CalculateVSADelays(VirtualSourceApertureSetup vsaSetup);

        double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            bool isScattererDirectional, out double sensitivityIndex);

        double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            bool isScattererDirectional, Angle scattererAngle, out double sensitivityIndex);

        double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            VirtualSourceApertureSetup vsaSetup, out double sensitivityIndex);

        double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            VirtualSourceApertureSetup vsaSetup, Angle scattererAngle, out double sensitivityIndex);
    }

    /// <summary>
    /// The calculator over a flat grid, or over a cylindrical one when built with true.
    /// </summary>
    public class TFMDelayCalculatorFacade : ITFMDelayCalculatorFacade
    {
        private readonly bool _isCylindrical;
        private TfmSetup _setup;

        public TFMDelayCalculatorFacade(bool isCylindrical)
        {
            _isCylindrical = isCylindrical;
        }

        public void SetConfiguration(TfmSetup setup)
        {
            _setup = setup;
        }

        public IPairCoefficients CalculateCoefficientsTFMDelays(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            out PairReachableStatus pairReachableStatus)
        {
            return TfmCalculation.CalculateTfmDelays(_setup, grid, pairRayInformation, pairActiveElements, out pairReachableStatus);
        }

        public IPairCoefficients CalculateCoefficientsVsaDelays(GridInformation grid, PairRayInformation pairRayInformation, VirtualSourceApertureSetup vsaSetup,
            out PairReachableStatus pairReachableStatus)
        {
            return TfmCalculation.CalculateVsaDelays(_setup, grid, pairRayInformation, vsaSetup, out pairReachableStatus);
        }

        public PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(IPairCoefficients pairCoefficients, GridInformation grid)
        {
            return TfmCalculation.CalculateBounds(pairCoefficients);
        }

        public VirtualSourceApertureLaw[] CalculateVSADelays(VirtualSourceApertureSetup vsaSetup)
        {
            return TfmCalculation.CalculateVsaLaws(_setup, vsaSetup);
        }

        public double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            bool isScattererDirectional, out double sensitivityIndex)
        {
            throw new NotSupportedException("The TFM zone of influence is not computed by this stand-in.");
        }

        public double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            bool isScattererDirectional, Angle scattererAngle, out double sensitivityIndex)
        {
            throw new NotSupportedException("The TFM zone of influence is not computed by this stand-in.");
        }

        public double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            VirtualSourceApertureSetup vsaSetup, out double sensitivityIndex)
        {
            throw new NotSupportedException("The TFM zone of influence is not computed by this stand-in.");
        }

        public double[,] CalculateZoneOfInfluence(GridInformation grid, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
            VirtualSourceApertureSetup vsaSetup, Angle scattererAngle, out double sensitivityIndex)
        {
            throw new NotSupportedException("The TFM zone of influence is not computed by this stand-in.");
        }
    }

    /// <summary>
    /// What the total focusing method calculator was given, written to a file for diagnosis.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PwiCalculatorSetupReport))]
    public class TfmCalculatorSetupReport
    {
        public TfmCalculatorSetupReport()
        {
        }

        public TfmCalculatorSetupReport(string methodName, Exception exception)
        {
            MethodName = methodName;
            Error = exception?.ToString();
        }

        public string MethodName { get; set; }
        public string Error { get; set; }
        public TfmSetup Setup { get; set; }
        public GridInformation GridInfoForDelays { get; set; }
        public GridInformation GridInfoForZoneOfInfluence { get; set; }
        public RayInformation RayInfoInTransmission { get; set; }
        public RayInformation RayInfoInReception { get; set; }
        public List<ElementPosition> ActiveElementsInTransmission { get; set; }
        public List<ElementPosition> ActiveElementsInReception { get; set; }
        public Scatterer ScattererInfo { get; set; }
    }

    /// <summary>
    /// The total focusing method report plus the virtual source aperture setup.
    /// </summary>
    [Serializable]
    public class PwiCalculatorSetupReport : TfmCalculatorSetupReport
    {
        public PwiCalculatorSetupReport()
        {
        }

        public PwiCalculatorSetupReport(string methodName, Exception exception) : base(methodName, exception)
        {
        }

        public VirtualSourceApertureSetup VsaSetup { get; set; }
    }
}
