/*
 * Times each focal law calculation of the older base calculator, sending the duration as a debug
 * message and recording it in live statistics when each is enabled.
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
    internal class TimedOldFocalLawCalculator : OldFocalLawCalculator
    {
        private readonly Stopwatch _watch;
        /// <summary>
        /// Captured at construction; live timing also needs a statistics instance to exist at that
        /// moment.
        /// </summary>
        private readonly bool _sendMessages;
        private readonly bool _liveTiming;

        public TimedOldFocalLawCalculator()
        {
            _watch = new Stopwatch();
            _sendMessages = DebugOptions.LogMessageEnabled;
            _liveTiming = DebugOptions.LiveTimingsEnabled && Statistics.Instance != null;
        }
        public override Tuple<FocalLawCalculator.InputInformations, List<FocalLawCalculator.LawInformation>> Calculate(IPhasedArrayBeamGenerationParameters paBeamFormation)
        {
            _watch.Restart();

            var result = base.Calculate(paBeamFormation);

            if (_sendMessages)
            {
                // Elapsed is read here and again below while the watch keeps running, so the
                // recorded value can be slightly larger than the logged one.
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, $"{Type}.{nameof(Calculate)}() took {_watch.Elapsed.TotalMilliseconds} ms");
            }
            if (_liveTiming)
            {
                var statistics = Statistics.Instance;
                statistics?.AddOldPaCalculate(_watch.Elapsed);
            }

            return result;
        }
    }
}
