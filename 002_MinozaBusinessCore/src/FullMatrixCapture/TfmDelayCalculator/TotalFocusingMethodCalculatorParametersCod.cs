/*
 * Parameter set for the Cod calculator type, built on the shared setup, ray, active-element, VSA
 * and scatterer data of the base class. Reporting Cod makes TfmCalculator build its facade with
 * the flag set and rebuild it when switching from another type. The three cylindrical grids for
 * delays, aim and gain map are fixed at construction and exposed both as base GridInformation and
 * as their concrete type, each pair returning the same instance. The class is not sealed, but
 * GridInfoForDelays is, so a subclass may replace only the aim and gain-map grids.
 */
using DelayCalculatorCLI;
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    /// <summary>
    /// Lightweight object dedicated to setup the <see cref="TfmCalculator"/>.
    /// </summary>
    [Serializable]
    public class TotalFocusingMethodCalculatorParametersCod : TfmCalculatorParametersBase
    {
        #region Private fields
        
        /// <summary>
        /// Readonly references that are never reassigned after construction, but the grid objects
        /// stay mutable through the Concrete accessors, and such edits are what the calculator
        /// reads.
        /// </summary>
        private readonly GridInformationCylindrical _gridInfoForDelays;
        private readonly GridInformationCylindrical _gridInfoForAim;
        private readonly GridInformationCylindrical _gridInfoForGainMap;

        #endregion

        #region Abstract implementation

        /// <summary>
        /// TfmCalculator compares this value with its recorded type to decide whether to rebuild
        /// the facade.
        /// </summary>
        internal override TfmCalculator.CalculatorType CalculatorType => TfmCalculator.CalculatorType.Cod;

        /// <inheritdoc/>
        public sealed override GridInformation GridInfoForDelays => _gridInfoForDelays;

        /// <inheritdoc/>
        public override GridInformation GridInfoForAim => _gridInfoForAim;

        /// <inheritdoc/>
        public override GridInformation GridInfoForGainMap => _gridInfoForGainMap;

        /// <summary>
        /// Concrete <see cref="GridInformationCylindrical"/> mapped by <see cref="GridInfoForDelays"/>
        /// </summary>
        public GridInformationCylindrical ConcreteGridInfoForDelays => _gridInfoForDelays;

        /// <summary>
        /// Concrete <see cref="GridInformationCylindrical"/> mapped by <see cref="GridInfoForAim"/>
        /// </summary>
        public GridInformationCylindrical ConcreteGridInfoForAim => _gridInfoForAim;

        /// <summary>
        /// Concrete <see cref="GridInformationCylindrical"/> mapped by <see cref="GridInfoForGainMap"/>
        /// </summary>
        public GridInformationCylindrical ConcreteGridInfoForGainMap => _gridInfoForGainMap;

        #endregion

        #region Constructors

        /// <summary>Default constructor</summary>
        public TotalFocusingMethodCalculatorParametersCod()
            : this( new GridInformationCylindrical(), new GridInformationCylindrical(), new GridInformationCylindrical() )
        {
            // empty
        }

        /// <summary>Copy constructor</summary>
        /// <param name="other"></param>
        public TotalFocusingMethodCalculatorParametersCod( TfmCalculatorParametersBase other )
            : base( other )
        {
            // The copy constructor copies only the base references; even when other is itself a
            // Cod parameter set, its grids are not carried over and fresh default grids are used.
            _gridInfoForDelays = new GridInformationCylindrical();
            _gridInfoForAim = new GridInformationCylindrical();
            _gridInfoForGainMap = new GridInformationCylindrical();
        }

        /// <summary>Constructor from grid information</summary>
        /// <param name="gridInfoForDelays"></param>
        /// <param name="gridInfoForAim"></param>
        /// <param name="gridInfoForGainMap"></param>
        internal TotalFocusingMethodCalculatorParametersCod( GridInformationCylindrical gridInfoForDelays, GridInformationCylindrical gridInfoForAim,
                                                             GridInformationCylindrical gridInfoForGainMap )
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
