/*
 * Times each phased-array focal law calculation done by the base calculator, optionally logging
 * the duration as a debug message and adding it to live statistics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.DelayCalculator;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedNewPaCalculator : NewPaCalculator
    {
        private readonly Stopwatch _watch;
        /// <summary>
        /// Both flags are read once at construction, so later changes to the debug options or to
        /// the statistics instance do not affect this object.
        /// </summary>
        private readonly bool _sendMessages;
        private readonly bool _liveTiming;

        public TimedNewPaCalculator()
        {
            _watch = new Stopwatch();
            _sendMessages = DebugOptions.LogMessageEnabled;
            _liveTiming = DebugOptions.LiveTimingsEnabled && Statistics.Instance != null;
        }

        public override Tuple<FocalLawCalculator.InputInformations, List<FocalLawCalculator.LawInformation>> Calculate(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            _watch.Restart();

            var result = base.Calculate(beamFormation);

            // Read once so the logged message and the statistics entry carry the same duration.
            var elapsed = _watch.Elapsed;

            if (_sendMessages)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{Type}.{nameof(Calculate)}() took {elapsed.TotalMilliseconds} ms");
            }
            if (_liveTiming)
            {
                // No null check here: this relies on the constructor having seen a statistics
                // instance.
                Statistics.Instance.AddNewPaCalculate(elapsed);
            }

            return result;
        }
    }
}
