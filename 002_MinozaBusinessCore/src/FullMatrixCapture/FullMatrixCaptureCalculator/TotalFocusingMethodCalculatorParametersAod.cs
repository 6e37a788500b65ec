using DelayCalculatorCLI;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>
    /// Total focusing method parameters required by AdvancedDelayCalculator
    /// </summary>
    [Serializable]
    public class TotalFocusingMethodCalculatorParametersAod : TfmCalculatorParametersBase
    {
        /// <summary>
        /// Selects the Aod variant; the calculator factory switches to the advanced facade mode for
        /// this type, as it does for Cod.
        /// </summary>
        internal override TfmCalculator.CalculatorType CalculatorType => TfmCalculator.CalculatorType.Aod;

        #region GridInfo

        /// <summary>
        /// Grid information used during delays computation
        /// </summary>
        public sealed override GridInformation GridInfoForDelays => ConcreteGridInfoForDelays;

        /// <summary>
        /// Grid information used during aim computation
        /// </summary>
        public override GridInformation GridInfoForAim => ConcreteGridInfoForAim;

        /// <summary>
        /// Grid information used during gain map computation
        /// </summary>
        public override GridInformation GridInfoForGainMap => ConcreteGridInfoForGainMap;

        /// <summary>
        /// Grid information used during delays computation
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForDelays { get; }

        /// <summary>
        /// Grid information used during aim computation
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForAim { get; }

        /// <summary>
        /// Grid information used during gain map computation
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForGainMap { get; }

        #endregion

        /// <summary>
        /// Delay calculator parameters constructor
        /// </summary>
        public TotalFocusingMethodCalculatorParametersAod()
            : this(new GridInformationParallel(), new GridInformationParallel(), new GridInformationParallel())
        {
        }

        /// <summary>
        /// Conversion constructor
        /// </summary>
        /// <param name="other">Parameter to use to initialize current instance</param>
        public TotalFocusingMethodCalculatorParametersAod(TfmCalculatorParametersBase other) : base(other)
        {
            // The conversion constructor copies only what the base copies; the three grids start
            // fresh and are not taken from the source parameters.
            ConcreteGridInfoForDelays = new GridInformationParallel();
            ConcreteGridInfoForAim = new GridInformationParallel();
            ConcreteGridInfoForGainMap = new GridInformationParallel();
        }

        /// <summary>
        /// Delay calculator parameters constructor
        /// </summary>
        /// <param name="gridInfoForDelays">Grid information used during delays computation</param>
        /// <param name="gridInfoForAim">Grid information used during aim computation</param>
        /// <param name="gridInfoForGainMap">Grid information used during gain map computation</param>
        internal TotalFocusingMethodCalculatorParametersAod(GridInformationParallel gridInfoForDelays,
                                                            GridInformationParallel gridInfoForAim,
                                                            GridInformationParallel gridInfoForGainMap)
        {
            // The instances are kept as given, so callers sharing one grid object between these
            // parameters and elsewhere see each other's changes.
            ConcreteGridInfoForDelays = gridInfoForDelays;
            ConcreteGridInfoForAim = gridInfoForAim;
            ConcreteGridInfoForGainMap = gridInfoForGainMap;
        }
    }
}
