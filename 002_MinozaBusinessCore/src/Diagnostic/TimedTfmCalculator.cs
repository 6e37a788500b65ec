/*
 * Adds timing to the TFM delay calculator: each override restarts a shared stopwatch, calls the
 * base calculation for the given group, and reads the elapsed time once. That time is sent as a
 * debug message with the group id when logging was enabled at construction. It is also added to a
 * per-calculation statistics counter when live timing was enabled and a statistics instance
 * existed then. Results, including the out sensitivity index, come back from the base unchanged.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedTfmCalculator : TfmCalculator
    {
        private readonly Stopwatch _watch;
        /// <summary>
        /// Both flags are fixed when the calculator is built; changing debug options later needs a
        /// new instance.
        /// </summary>
        private readonly bool _sendMessages;
        private readonly bool _liveTiming;

        public TimedTfmCalculator()
        {
            _watch = new Stopwatch();
            _sendMessages = DebugOptions.LogMessageEnabled;
            _liveTiming = DebugOptions.LiveTimingsEnabled && Statistics.Instance != null;
        }

        public override double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            _watch.Restart();

            // The out parameter is assigned by the base call and passed straight back to the
            // caller.
            var result = base.CalculateAim(groupId, out sensitivityIndex, isScattererDirectional, scattererAngle);

            // One reading serves both the message and the statistics, so they always report the
            // same duration.
            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{nameof(CalculateAim)}() took {elapsed.TotalMilliseconds} ms group ID: {groupId}");
            }
            if (_liveTiming)
            {
                // Relies on the constructor's check that a statistics instance existed; there is
                // no null check at this point.
                Statistics.Instance.AddTfmDelaysAim(elapsed);
            }

            return result;
        }

        /// <summary>
        /// Timing covers only the base coefficient calculation; the returned coefficients are not
        /// inspected.
        /// </summary>
        public override CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            _watch.Restart();

            var result = base.CalculateCoefficientsTfmDelays(groupId);

            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{nameof(CalculateCoefficientsTfmDelays)}() took {elapsed.TotalMilliseconds} ms group ID: {groupId}");
            }
            if (_liveTiming)
            {
                Statistics.Instance.AddTfmDelaysCoeffTfm(elapsed);
            }

            return result;
        }

        public override CalculatorCoefficients CalculateCoefficientsVsaDelays(uint groupId)
        {
            _watch.Restart();
            var result = base.CalculateCoefficientsVsaDelays(groupId);

            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{nameof(CalculateCoefficientsVsaDelays)}() took {elapsed.TotalMilliseconds} ms group ID:  {groupId}");
            }
            if (_liveTiming)
            {
                Statistics.Instance.AddTfmDelaysCoeffVsaDelays(elapsed);
            }

            return result;
        }

        /// <summary>
        /// Returned as the base built them; the timing excludes any use the caller makes of the
        /// lists.
        /// </summary>
        public override List<List<double>> CalculateVsaProgrammingDelays(uint groupId)
        {
            _watch.Restart();
            var result = base.CalculateVsaProgrammingDelays(groupId);

            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{nameof(CalculateVsaProgrammingDelays)}() took {elapsed.TotalMilliseconds} ms group ID:  {groupId}");
            }
            if (_liveTiming)
            {
                Statistics.Instance.AddTfmDelaysVsaProgramming(elapsed);
            }

            return result;
        }

        /// <summary>
        /// The supplied coefficients are forwarded with the group id; the min/max timing goes to
        /// its own counter, separate from the coefficient calculations.
        /// </summary>
        public override PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients)
        {
            _watch.Restart();
            var result = base.CalculateMinMaxDelaysFromCoefficients(groupId, coefficients);

            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{nameof(CalculateMinMaxDelaysFromCoefficients)}() took {elapsed.TotalMilliseconds} ms group ID:  {groupId}");
            }
            if (_liveTiming)
            {
                Statistics.Instance.AddTfmDelaysCoeffMinMax(elapsed);
            }

            return result;
        }

        /// <summary>
        /// Unlike the other overrides, no debug message is sent; the duration only reaches live
        /// statistics.
        /// </summary>
        public override void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
            _watch.Restart();
            base.SetParametersForGroup(contextGroup);
            var elapsed = _watch.Elapsed;

            if (_liveTiming)
            {
                Statistics.Instance.AddTfmDelaysSetParam(elapsed);
            }
        }
    }
}
