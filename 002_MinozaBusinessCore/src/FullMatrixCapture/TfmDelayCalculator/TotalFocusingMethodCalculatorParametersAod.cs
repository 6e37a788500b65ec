/*
 * Parameter set for the Aod calculator type. It backs the base class's three GridInformation
 * properties with GridInformationParallel objects, which can be reached through the base-typed
 * overrides or the Concrete properties.
 */
using DelayCalculatorCLI;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    [System.Serializable]
    public class TotalFocusingMethodCalculatorParametersAod : TfmCalculatorParametersBase
    {
        internal override TfmCalculator.CalculatorType CalculatorType =>
            TfmCalculator.CalculatorType.Aod;

        /// <summary>
        /// Sealed, so subclasses cannot override GridInfoForDelays again.
        /// </summary>
        public sealed override GridInformation GridInfoForDelays => ConcreteGridInfoForDelays;
        public override GridInformation GridInfoForAim => ConcreteGridInfoForAim;
        public override GridInformation GridInfoForGainMap => ConcreteGridInfoForGainMap;

        public GridInformationParallel ConcreteGridInfoForDelays { get; }
        public GridInformationParallel ConcreteGridInfoForAim { get; }
        public GridInformationParallel ConcreteGridInfoForGainMap { get; }
        
        public TotalFocusingMethodCalculatorParametersAod() : this(
            new GridInformationParallel(),
            new GridInformationParallel(),
            new GridInformationParallel()
        ) {}
        
        /// <summary>
        /// Copies the base state from other but starts with three newly constructed grids; the
        /// grids of other are not taken over.
        /// </summary>
        public TotalFocusingMethodCalculatorParametersAod(TfmCalculatorParametersBase other) : base(other)
        {
            ConcreteGridInfoForDelays = new GridInformationParallel();
            ConcreteGridInfoForAim = new GridInformationParallel();
            ConcreteGridInfoForGainMap = new GridInformationParallel();
        }

        /// <summary>
        /// Stores the given grid objects as they are, so the caller and this instance share them.
        /// </summary>
        internal TotalFocusingMethodCalculatorParametersAod(GridInformationParallel gridInfoForDelays, 
            GridInformationParallel gridInfoForAim,
            GridInformationParallel gridInfoForGainMap)
        {
            ConcreteGridInfoForDelays = gridInfoForDelays;
            ConcreteGridInfoForAim = gridInfoForAim;
            ConcreteGridInfoForGainMap = gridInfoForGainMap;
        }
    }
}
