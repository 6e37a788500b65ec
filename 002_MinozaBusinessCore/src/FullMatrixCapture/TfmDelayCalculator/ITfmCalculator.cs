/*
 * Contract for a calculator that works per group: it produces TFM and VSA delay coefficients, VSA
 * programming delays, an aim map with its sensitivity index, and min/max delay bounds.
 */
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public interface ITfmCalculator
    {
        TfmCalculatorParametersBase Parameters { get; }

        double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle);

        CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId);

        CalculatorCoefficients CalculateCoefficientsVsaDelays(uint groupId);

        List<List<double>> CalculateVsaProgrammingDelays(uint groupId);
        /// <summary>
        /// The coefficients argument has the type returned by the two coefficient methods above.
        /// </summary>
        DelayCalculatorCLI.PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients);
        void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup);
        /// <summary>
        /// When the caller omits callerMemberName, the compiler fills it with the calling member's
        /// name.
        /// </summary>
        void WriteParams(string filePathName, [CallerMemberName] string callerMemberName = "");
    }
}
