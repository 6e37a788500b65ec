using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Data;
using DelayCalculatorCLI;
using System;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    /// <summary>
    /// Serializable so that the serializer can write complete setups and crash reports. Each
    /// subclass fixes which calculator type and grid kind it uses.
    /// </summary>
    [Serializable]
    public abstract class TfmCalculatorParametersBase
    {
        #region Abstract implementation

        /// <summary>
        /// Returns a value indicating the concrete <see cref="TfmCalculator"/> used internally by
        /// this <see cref="TfmCalculatorParametersBase"/> implementation.
        /// </summary>
        internal abstract TfmCalculator.CalculatorType CalculatorType { get; }

        /// <inheritdoc cref="ITFMDelayCalculatorFacade.CalculateCoefficientsTFMDelays(IGridInformation, PairRayInformation, PairActiveElements, out PairReachableStatus)"/>
        public abstract GridInformation GridInfoForDelays { get; }

        /// <inheritdoc cref="ITFMDelayCalculatorFacade.CalculateZoneOfInfluence(IGridInformation, PairRayInformation, PairActiveElements, bool, Angle, out double)"/>
        public abstract GridInformation GridInfoForAim { get; }

        /// <inheritdoc cref="ITFMDelayCalculatorFacade.CalculateZoneOfInfluence(IGridInformation, PairRayInformation, PairActiveElements, bool, Angle, out double)"/>
        public abstract GridInformation GridInfoForGainMap { get; }

        #endregion

        #region Properties

        /// <summary>
        /// The TFM setup
        /// </summary>
        public TfmSetup TfmSetup { get; set; }

        /// <summary>
        /// Structure defining the TX/RX for pair of specimen material and coupling medium.
        /// </summary>
        public PairRayInformation PairRayInfo { get; set; }

        /// <summary>
        /// Structures coding for the number of active elements in Transmission and Reception, for the pair of specimen and coupling media.
        /// </summary>
        public PairActiveElements PairActiveElements { get; set; }

        /// <summary>
        /// The VSA setup
        /// </summary>
        public VirtualSourceApertureSetup VsaParameters { get; set; }

        /// <summary>
        /// The capture type defining TFM or VSA.
        /// </summary>
        public MatrixCaptureType MatrixCaptureType { get; set; }

        /// <summary>
        /// Scatterer used for aim computation.
        /// </summary>
        public Scatterer Scatterer { get; set; }

        #endregion

        #region Constructors

        /// <summary>Default constructor</summary>
        protected internal TfmCalculatorParametersBase()
        {
            // Every member starts non-null, so calculations can read the defaults without null
            // checks. The capture type defaults to full-matrix capture.
            TfmSetup = new TfmSetup();
            PairRayInfo = new PairRayInformation();
            PairActiveElements = new PairActiveElements();
            VsaParameters = new VirtualSourceApertureSetup();
            MatrixCaptureType = MatrixCaptureType.FullMatrixCapture;
            Scatterer = new Scatterer();
        }

        /// <summary>Copy constructor</summary>
        private protected TfmCalculatorParametersBase( TfmCalculatorParametersBase other )
        {
            // Shallow copy: the setup, pair data, VSA and scatterer objects are shared with the
            // source. Scatterer changes made during an aim calculation therefore reach both
            // objects.
            TfmSetup = other.TfmSetup;
            PairRayInfo = other.PairRayInfo;
            PairActiveElements = other.PairActiveElements;
            VsaParameters = other.VsaParameters;
            MatrixCaptureType = other.MatrixCaptureType;
            Scatterer = other.Scatterer;
        }

        #endregion
    }
}
