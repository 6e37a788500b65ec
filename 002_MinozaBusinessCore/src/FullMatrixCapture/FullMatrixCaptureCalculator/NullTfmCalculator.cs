using System.Collections.Generic;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>
    /// Inert calculator: every call returns empty or zero results and never touches a delay facade.
    /// </summary>
    internal class NullTfmCalculator : ITfmCalculator
    {
        /// <summary>
        /// Gets or sets parameters used by AdvancedDelayCalculator
        /// </summary>
        public TfmCalculatorParametersBase Parameters
        {
            get
            {
                // Each read returns a new default parallel parameter set, and values written to
                // the setter are discarded.
                return new TotalFocusingMethodCalculatorParametersParallel();
            }
            set
            {

            }
        }

        /// <summary>
        /// Calculates Area of Influence for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <param name="sensitivityIndex">Sensitivity index represents the zone of influence of a PRF at a specific depth (see User requirement doc for more information)</param>
        /// <param name="isScattererDirectional">Indicates whether the scatterer is directional (parameter used by calculator)</param>
        /// <param name="scattererAngle">Angle of the scatterer (parameter used by calculator)</param>
        /// <returns>Calculated aim</returns>
        public double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            sensitivityIndex = 0;
            // The grid has zero size in both dimensions; callers iterating its bounds do no work.
            return new double[0,0];
        }

        /// <summary>
        /// Calculates TCG gain map for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <param name="sensitivityIndex">Sensitivity index represents the zone of influence of a PRF at a specific depth (see User requirement doc for more information)</param>
        /// <param name="isScattererDirectional">Indicates whether the scatterer is directional (parameter used by calculator)</param>
        /// <param name="scattererAngle">Angle of the scatterer (parameter used by calculator)</param>
        /// <returns>Calculated TCG gain map</returns>
        public List<double[]> CalculateTcgGainMap(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            sensitivityIndex = 0;
            return new List<double[]>();
        }
        
        /// <summary>
        /// Calculates delay, attenuation, TOF factor and extended TOF factor for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <returns>Calculated coefficients</returns>
        public CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            // Returns Valid status with null coefficients, so coefficient getters return a single
            // zero and min/max delays come back empty.
            return new CalculatorCoefficients();
        }

        /// <summary>
        /// Calculates min/max delays from previously calculated coefficients for specified grouped
        /// </summary>
        /// <param name="groupId">Identifier of the group to be considered</param>
        /// <returns>Calculated min/max delays</returns>
        public PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients)
        {
            return new PairBoundsDelays();
        }

        /// <summary>
        /// Sets parameters used by the facade using setup of the specified FMC context group
        /// </summary>
        /// <param name="contextGroup">Context group used to set configuration</param>
        public void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
            
        }

        /// <summary>
        /// Writes Total Focusing Method calculator parameters to specified file
        /// </summary>
        /// <param name="filePathName">File where to write parameters</param>
        public void WriteParams(string filePathName, string callerMemberName = "")
        {
        }

        /// <summary>
        /// Does the calculations using a linear array probe? 
        /// </summary>
        /// <returns>Result.</returns>
        public bool IsConfiguredProbeLinearArray()
        {
            // Always false, so linear-array-specific paths are never taken with this calculator.
            return false;
        }
    }
}
