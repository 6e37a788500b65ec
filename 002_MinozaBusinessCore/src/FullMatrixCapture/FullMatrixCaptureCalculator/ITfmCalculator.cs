/*
 * Computes total focusing method results for one group at a time, using the parameters held in
 * Parameters or loaded by SetParametersForGroup. The amplitude and TCG gain maps also return a
 * sensitivity index. Delay coefficients from CalculateCoefficientsTfmDelays feed
 * CalculateMinMaxDelaysFromCoefficients. WriteParams fills in the caller's member name
 * automatically.
 */
using DelayCalculatorCLI;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    public interface ITfmCalculator
    {
        TfmCalculatorParametersBase Parameters { get; set; }

        double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle);
        List<double[]> CalculateTcgGainMap(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle);
        CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId);
        PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients);

        void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup);
        void WriteParams(string filePathName, [CallerMemberName] string callerMemberName = "");
        bool IsConfiguredProbeLinearArray();
    }
}
