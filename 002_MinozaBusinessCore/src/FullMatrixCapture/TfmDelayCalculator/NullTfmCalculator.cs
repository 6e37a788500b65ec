/*
 * Acts as an ITfmCalculator that computes nothing: every method returns an empty or default
 * result, and the setters and writers do nothing.
 */
using System.Collections.Generic;
using DelayCalculatorCLI;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    internal class NullTfmCalculator : ITfmCalculator
    {
        public TfmCalculatorParametersBase Parameters
        {
            // Each read returns a new instance and the setter discards its value, so changes made
            // through Parameters are not kept.
            get => new TotalFocusingMethodCalculatorParametersParallel();
            set { }
        }

        public double[,] CalculateAim(uint groupId, out double sensitivityIndex, 
            bool isScattererDirectional, double scattererAngle)
        {
            // Returns zero sensitivity with an empty 0 by 0 grid.
            sensitivityIndex = 0;
            return new double[0,0];
        }

        public CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            // The returned object has no coefficients and a Valid status, so its getters return a
            // one-element zero array.
            return new CalculatorCoefficients();
        }
        
        public CalculatorCoefficients CalculateCoefficientsVsaDelays(uint groupId)
        {
            return new CalculatorCoefficients();
        }

        public List<List<double>> CalculateVsaProgrammingDelays(uint groupId)
        {
            return new List<List<double>>();
        }
        
        public PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients)
        {
            return new PairBoundsDelays();
        }

        public void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
        }

        public void WriteParams(string filePathName, string callerMemberName = "")
        {
        }

        public bool IsConfiguredProbeLinearArray()
        {
            return false;
        }
    }
}
