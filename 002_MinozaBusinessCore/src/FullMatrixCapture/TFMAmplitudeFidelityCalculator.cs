/*
 * Converts between a TFM grid step and its amplitude fidelity, the dB loss of a point reflector
 * lying halfway along a grid cell diagonal. The forward path takes the cell diagonal from the
 * index and depth steps and evaluates a Lorentzian of half that diagonal, with a scale set by
 * velocity, frequency and BW. Without envelope it multiplies in a cosine and then converts to dB.
 * The inverse path goes from dB to amplitude to diagonal, then to a step that assumes equal index
 * and depth steps. With envelope the diagonal comes in closed form; without it, a bisection seed
 * is refined by Newton-Raphson.
 */
using System;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal class TFMAmplitudeFidelityCalculator
    {
        private const double BW = 0.6;
        private const double Precision = 0.000001;
        private const uint MaxIterations = 100;
        
        public double CalculateAmplitudeFidelity(TFMAmplitudeFidelityParams afParams)
        {
            // The cell diagonal: with steps 3 and 4 it is 5.
            double gridResolution = CalculateGridResolutionFromComputationZone(afParams.ComputationZone);
            double scaleParam = CalculateLorentzScaleParameter(afParams);
            double amplitudeValue = CalculateAmplitudeValueFromGridResolution(gridResolution, scaleParam, afParams);
            return CalculateAmplitudeDeviationFromAmplitudeValue(amplitudeValue);
        }

        public double CalculateStep(TFMAmplitudeFidelityParams afParams, double amplitudeFidelityRequired)
        {
            double amplitudeValue = CalculateAmplitudeValueFromAmplitudeDeviation(amplitudeFidelityRequired);
            double scaleParam = CalculateLorentzScaleParameter(afParams);
            double resolution = CalculateGridResolutionFromAmplitudeValue(amplitudeValue, scaleParam, afParams);
            return CalculateStepFromGridResolution(resolution);
        }

        private double CalculateLorentzScaleParameter(TFMAmplitudeFidelityParams afParams)
        {
            // The Lorentz scale γ = v·ln2 / (π·BW·f); all amplitude formulas use γ², so larger
            // velocity or lower frequency tolerates coarser grids.
            return (afParams.Velocity * Math.Log(2)) / (Math.PI * BW * afParams.ProbeFrequency);
        }

        private double CalculateGridResolutionFromComputationZone(ITotalFocusingMethodComputationZone computationZone)
        {
            return Math.Sqrt(Math.Pow(computationZone.IndexOffsetStep.Value, 2) 
                + Math.Pow(computationZone.DepthOffsetStep.Value, 2));
        }

        private double CalculateAmplitudeValueFromGridResolution(double gridResolution, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        { 
            // Lorentzian at half the diagonal: if the diagonal equals 2γ, the amplitude is
            // γ²/(γ²+γ²) = 0.5, about 6.02 dB.
            double amplitudeValue = Math.Pow(scaleParameter,2) / 
                (Math.Pow(gridResolution / 2,2) + Math.Pow(scaleParameter,2));
            // Without envelope the raw signal oscillates, so the cosine term can lower or flip the
            // sign of the amplitude.
            if (!afParams.TFMEnvelopeEnabled) amplitudeValue *= Math.Cos(Math.PI * gridResolution * afParams.ProbeFrequency / afParams.Velocity);
            return amplitudeValue;
        }

        private double CalculateAmplitudeDeviationFromAmplitudeValue(double amplitudeValue)
        {
            // Abs keeps the log defined for negative cosine-weighted values; an amplitude of 1
            // gives 0 dB.
            return -20 * Math.Log10(Math.Abs(amplitudeValue));
        }

        private double CalculateAmplitudeValueFromAmplitudeDeviation(double amplitudeDeviation)
        {
            // The sign of the required fidelity is ignored: 6 and -6 both give about 0.501.
            return Math.Pow(10, (-Math.Abs(amplitudeDeviation) / 20));
        }

        private double CalculateGridResolutionFromAmplitudeValue(double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            if (!afParams.TFMEnvelopeEnabled) return CalculateGridResolutionFromAmplitudeValueWithoutEnvelope(amplitudeValue, scaleParameter, afParams);
            // Inverse of the Lorentzian: 3 dB gives a = 0.708, so r = 2γ·√(0.292/0.708) ≈ 1.284γ;
            // 0 dB gives 0.
            return 2 * scaleParameter * Math.Sqrt((1 - amplitudeValue) / amplitudeValue);
        }

        private double CalculateGridResolutionFromAmplitudeValueWithoutEnvelope(double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // using Newton-Raphson method
            double resolution = CalculateGridResolutionFromComputationZone(afParams.ComputationZone);
            resolution = CalculateInitialGuessFromBisectionMethod(resolution, amplitudeValue, scaleParameter, afParams);
            // Stops when the residual falls below Precision or after MaxIterations steps; the last
            // iterate is returned either way.
            for (uint i = 0; (Math.Abs(Function(resolution, amplitudeValue, scaleParameter, afParams)) > Precision && i < MaxIterations); i++)
            {
                resolution = resolution - Function(resolution, amplitudeValue, scaleParameter, afParams)
                    / FunctionDerivative(resolution, amplitudeValue, scaleParameter, afParams);
            }
            return resolution;
        }

        // find a starting point for the Newton-Raphson method
        // this step is done because of the oscillatory behaviour due to the cosine function
        private double CalculateInitialGuessFromBisectionMethod(double resolution, double amplitudeValue, 
            double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // At 0 the function equals 1 minus the target amplitude, so the search looks for the
            // first sign change to its right.
            double a = 0;
            double b = resolution;
            double step = 0.0001;
            while (Function(a, amplitudeValue, scaleParameter, afParams) 
                * Function(b, amplitudeValue, scaleParameter, afParams) > 0)
            {
                // The upper bound doubles until the product is no longer positive.
                b = b * 2; // adjust the initial bound until the solution is bracketed
            }
            // The bracket narrows to an absolute width of 0.0001, in the same units as the
            // resolution.
            while (b - a > step)
            {
                double midPoint = (a + b) / 2;
                // A sign change between a and the midpoint means the root lies in the left half.
                if (Function(a, amplitudeValue, scaleParameter, afParams) * 
                    Function(midPoint, amplitudeValue, scaleParameter, afParams) < 0)
                {
                    b = midPoint;
                }
                else
                {
                    a = midPoint;
                } 
            }
            return (a + b) / 2; // return the middle value of last precision interval
        }

        private double Function(double resolution, double amplitudeValue, double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // Same expression as the no-envelope forward amplitude, minus the target, so its root
            // is the diagonal giving the required amplitude.
            return Math.Pow(scaleParameter, 2) / (Math.Pow(resolution / 2, 2) + Math.Pow(scaleParameter, 2)) 
                * Math.Cos(Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity) 
                - amplitudeValue;
        }
        
        private double FunctionDerivative(double resolution, double amplitudeValue, 
            double scaleParameter, TFMAmplitudeFidelityParams afParams)
        {
            // Analytic derivative of Function with respect to resolution; the constant target
            // drops out.
            return -(Math.Pow(scaleParameter,2) 
                * (2 * Math.PI * afParams.ProbeFrequency 
                * (Math.Pow(resolution / 2, 2) + Math.Pow(scaleParameter,2)) 
                * Math.Sin(Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity) 
                + resolution * afParams.Velocity * Math.Cos(Math.PI * resolution * afParams.ProbeFrequency / afParams.Velocity)))
                / (2 * afParams.Velocity * Math.Pow((Math.Pow(resolution / 2,2) + Math.Pow(scaleParameter,2)),2));
        }

        private double CalculateStepFromGridResolution(double resolution)
        {
            // With equal steps s the diagonal is s·√2, so a diagonal of 1 gives a step of about
            // 0.707.
            return resolution / Math.Sqrt(2);
        }
    }
}
