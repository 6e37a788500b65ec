/*
 * Holds the inputs for TFM delay, AIM and gain-map calculation. The base keeps the setup, ray
 * information and active elements. Each subclass keeps three grids of its own kind: cylindrical
 * for Cod and parallel for Parallel. Each subclass exposes its grids both as the base
 * GridInformation type and as its concrete grid type. Through CalculatorType, each one reports
 * which calculator variant the parameters belong to.
 */
using System;
using BaseUtil.Net.Value.Data;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>Base class for TotalFocusingMethodCalculatorParametersCod and TotalFocusingMethodCalculatorParametersParallel</summary>
    [Serializable()]
    public abstract class TfmCalculatorParametersBase
    {
        /// <summary>
        /// This member is internal abstract, so classes outside this assembly cannot derive from
        /// the base. Each subclass returns its own fixed variant.
        /// </summary>
        internal abstract TfmCalculator.CalculatorType CalculatorType { get; }

        /// <summary>TfmSetup</summary>
        public TfmSetup TfmSetup { get; set; }
        /// <summary>PairRayInfo</summary>
        public PairRayInformation PairRayInfo { get; set; }
        /// <summary>PairActiveElements</summary>
        public PairActiveElements PairActiveElements { get; set; }
        /// <summary>Grid information for delay calculation</summary>
        public abstract GridInformation GridInfoForDelays { get; }
        /// <summary>Grid information for AIM calculation</summary>
        public abstract GridInformation GridInfoForAim { get; }
        /// <summary>Grid information for Gain map calculation</summary>
        public abstract GridInformation GridInfoForGainMap { get; }

        /// <summary>
        /// Starts with fresh setup, ray and active-element objects. The grid-taking constructors of
        /// both subclasses reach this through the implicit base call.
        /// </summary>
        internal TfmCalculatorParametersBase()
        {
            TfmSetup = new TfmSetup();
            PairRayInfo = new PairRayInformation();
            PairActiveElements = new PairActiveElements();
        }

        /// <summary>
        /// Reuses the other instance's setup, ray information and active elements as they are
        /// instead of building new ones. private protected limits its use to subclasses in this
        /// assembly.
        /// </summary>
        private protected TfmCalculatorParametersBase(TfmCalculatorParametersBase other)
        {
            TfmSetup = other.TfmSetup;
            PairRayInfo = other.PairRayInfo;
            PairActiveElements = other.PairActiveElements;
        }
    }

    /// <summary>
    /// Class used to pass all parameters needed to calculate TFM delays and/or AIM for cylindrical orientation.
    /// </summary>
    [Serializable()]
    public class TotalFocusingMethodCalculatorParametersCod : TfmCalculatorParametersBase
    {
        /// <summary>
        /// The grid fields are readonly and set only by constructors. A subclass of Cod may
        /// override GridInfoForAim and GridInfoForGainMap but not the sealed GridInfoForDelays. The
        /// concrete properties always return these fields.
        /// </summary>
        private readonly GridInformationCylindrical _gridInfoForDelays;
        private readonly GridInformationCylindrical _gridInfoForAim;
        private readonly GridInformationCylindrical _gridInfoForGainMap;

        internal override TfmCalculator.CalculatorType CalculatorType { get { return TfmCalculator.CalculatorType.Cod; }  }

        /// <summary>Grid information for delay calculation</summary>
        public sealed override GridInformation GridInfoForDelays { get { return _gridInfoForDelays; } }
        /// <summary>Grid information for AIM calculation</summary>
        public override GridInformation GridInfoForAim { get { return _gridInfoForAim; } }
        /// <summary>Grid information for GainMap calculation</summary>
        public override GridInformation GridInfoForGainMap { get { return _gridInfoForGainMap; } }

        /// <summary>Concrete implementation of GridInfoForDelays for Cylindrical calculator</summary>
        public GridInformationCylindrical ConcreteGridInfoForDelays { get { return _gridInfoForDelays; } }
        /// <summary>Concrete implementation of GridInfoForAim for Cylindrical calculator</summary>
        public GridInformationCylindrical ConcreteGridInfoForAim { get { return _gridInfoForAim; } }
        /// <summary>Concrete implementation of GridInfoForGainMap for Cylindrical calculator</summary>
        public GridInformationCylindrical ConcreteGridInfoForGainMap { get { return _gridInfoForGainMap; } }

        /// <summary>
        /// Default parameters: three new cylindrical grids, plus fresh setup, ray and
        /// active-element objects from the base.
        /// </summary>
        public TotalFocusingMethodCalculatorParametersCod()
            : this(new GridInformationCylindrical(), new GridInformationCylindrical(), new GridInformationCylindrical())
        {
        }

        /// <summary>
        /// Turns any parameters object, a Parallel one for example, into a Cod one. The setup, ray
        /// information and active elements carry over. The grids start as new default cylindrical
        /// grids because the other object's grids may be of the other kind.
        /// </summary>
        public TotalFocusingMethodCalculatorParametersCod(TfmCalculatorParametersBase other) : base(other)
        {
            _gridInfoForDelays = new GridInformationCylindrical();
            _gridInfoForAim = new GridInformationCylindrical();
            _gridInfoForGainMap = new GridInformationCylindrical();
        }

        /// <summary>
        /// Stores the given grid objects as they are, with no null check, so the caller's objects
        /// stay shared with these parameters.
        /// </summary>
        internal TotalFocusingMethodCalculatorParametersCod(
            GridInformationCylindrical gridInfoForDelays,
            GridInformationCylindrical gridInfoForAim,
            GridInformationCylindrical gridInfoForGainMap)
        {
            _gridInfoForDelays = gridInfoForDelays;
            _gridInfoForAim = gridInfoForAim;
            _gridInfoForGainMap = gridInfoForGainMap;
        }
    }

    /// <summary>
    /// Class used to pass all parameters needed to calculate TFM delays and/or AIM in linear orientation.
    /// </summary>
    [Serializable()]
    public sealed class TotalFocusingMethodCalculatorParametersParallel : TfmCalculatorParametersBase
    {
        /// <summary>
        /// Same layout as the Cod class but with parallel grids. Because this class is sealed, none
        /// of its overrides can be replaced.
        /// </summary>
        private readonly GridInformationParallel _gridInfoForDelays;
        private readonly GridInformationParallel _gridInfoForAim;
        private readonly GridInformationParallel _gridInfoForGainMap;

        internal override TfmCalculator.CalculatorType CalculatorType { get { return TfmCalculator.CalculatorType.Parallel; }  }

        /// <summary>Concrete implementation of GridInfoForDelays for Parallel calculator</summary>
        public override GridInformation GridInfoForDelays { get { return _gridInfoForDelays; } }
        /// <summary>Concrete implementation of GridInfoForAim for Parallel calculator</summary>
        public override GridInformation GridInfoForAim { get { return _gridInfoForAim; } }
        /// <summary>Concrete implementation of GridInfoForGainMap for Parallel calculator</summary>
        public override GridInformation GridInfoForGainMap { get { return _gridInfoForGainMap; } }

        /// <summary>
        /// Typed access to the same objects the base-typed grid properties return, for callers that
        /// need parallel-only fields such as the index range.
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForDelays { get { return _gridInfoForDelays; } }
        public GridInformationParallel ConcreteGridInfoForAim { get { return _gridInfoForAim; } }
        public GridInformationParallel ConcreteGridInfoForGainMap { get { return _gridInfoForGainMap; } }

        public TotalFocusingMethodCalculatorParametersParallel()
            : this(new GridInformationParallel(), new GridInformationParallel(), new GridInformationParallel())
        {
        }

        /// <summary>
        /// Conversion counterpart of the Cod constructor: shared settings carry over from other,
        /// and the grids restart as new default parallel grids.
        /// </summary>
        public TotalFocusingMethodCalculatorParametersParallel(TfmCalculatorParametersBase other) : base(other)
        {
            _gridInfoForDelays = new GridInformationParallel();
            _gridInfoForAim = new GridInformationParallel();
            _gridInfoForGainMap = new GridInformationParallel();
        }

        /// <summary>
        /// Keeps the caller's grid objects without copying them or checking for null.
        /// </summary>
        internal TotalFocusingMethodCalculatorParametersParallel(
            GridInformationParallel gridInfoForDelays,
            GridInformationParallel gridInfoForAim,
            GridInformationParallel gridInfoForGainMap)
        {
            _gridInfoForDelays = gridInfoForDelays;
            _gridInfoForAim = gridInfoForAim;
            _gridInfoForGainMap = gridInfoForGainMap;
        }
    }
}
