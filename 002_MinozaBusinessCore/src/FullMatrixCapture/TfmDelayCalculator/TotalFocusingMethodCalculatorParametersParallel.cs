/*
 * Parameter set for the Parallel calculator type, built on the shared setup, ray, active-element,
 * VSA and scatterer data of the base class. Reporting Parallel makes TfmCalculator build its
 * facade with the flag cleared and rebuild it when switching from Cod or Aod. The three parallel
 * grids for delays, aim and gain map are fixed at construction and exposed both as base
 * GridInformation and as their concrete type, each pair returning the same instance. The class is
 * sealed, so these grid choices cannot be overridden.
 */
using DelayCalculatorCLI;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    /// <summary>
    /// Lightweight object dedicated to setup the <see cref="TfmCalculator"/>.
    /// </summary>
    [Serializable]
    public sealed class TotalFocusingMethodCalculatorParametersParallel : TfmCalculatorParametersBase
    {
        #region Private fields

        /// <summary>
        /// Readonly references that are never reassigned after construction, but the grid objects
        /// stay mutable through the Concrete accessors, and such edits reach the calculator.
        /// </summary>
        private readonly GridInformationParallel _gridInfoForDelays;
        private readonly GridInformationParallel _gridInfoForAim;
        private readonly GridInformationParallel _gridInfoForGainMap;

        #endregion

        #region Abstract implementation

        /// <summary>
        /// TfmCalculator compares this value with its recorded type to decide whether to rebuild
        /// the facade.
        /// </summary>
        internal override TfmCalculator.CalculatorType CalculatorType => TfmCalculator.CalculatorType.Parallel;

        /// <inheritdoc/>
        public override GridInformation GridInfoForDelays => _gridInfoForDelays;

        /// <inheritdoc/>
        public override GridInformation GridInfoForAim => _gridInfoForAim;

        /// <inheritdoc/>
        public override GridInformation GridInfoForGainMap => _gridInfoForGainMap;

        /// <summary>
        /// Concrete <see cref="GridInformationParallel"/> mapped by <see cref="GridInfoForDelays"/>
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForDelays => _gridInfoForDelays;

        /// <summary>
        /// Concrete <see cref="GridInformationParallel"/> mapped by <see cref="GridInfoForAim"/>
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForAim => _gridInfoForAim;

        /// <summary>
        /// Concrete <see cref="GridInformationParallel"/> mapped by <see cref="GridInfoForGainMap"/>
        /// </summary>
        public GridInformationParallel ConcreteGridInfoForGainMap => _gridInfoForGainMap;

        #endregion

        #region Constructors

        /// <summary>Default constructor</summary>
        public TotalFocusingMethodCalculatorParametersParallel()
            : this( new GridInformationParallel(), new GridInformationParallel(), new GridInformationParallel() )
        {
            // empty
        }

        /// <summary>Copy constructor</summary>
        /// <param name="other"></param>
        public TotalFocusingMethodCalculatorParametersParallel( TfmCalculatorParametersBase other )
            : base( other )
        {
            // The copy constructor copies only the base references; grids of the source are never
            // carried over, so the copy starts with default parallel grids.
            _gridInfoForDelays = new GridInformationParallel();
            _gridInfoForAim = new GridInformationParallel();
            _gridInfoForGainMap = new GridInformationParallel();
        }

        /// <summary>Constructor from grid information</summary>
        /// <param name="gridInfoForDelays"></param>
        /// <param name="gridInfoForAim"></param>
        /// <param name="gridInfoForGainMap"></param>
        internal TotalFocusingMethodCalculatorParametersParallel( GridInformationParallel gridInfoForDelays, GridInformationParallel gridInfoForAim,
                                                                  GridInformationParallel gridInfoForGainMap )
        {
            // Stores the given instances without copying or null checks, so the caller keeps
            // shared access to the grids.
            _gridInfoForDelays = gridInfoForDelays;
            _gridInfoForAim = gridInfoForAim;
            _gridInfoForGainMap = gridInfoForGainMap;
        }

        #endregion
    }
}
