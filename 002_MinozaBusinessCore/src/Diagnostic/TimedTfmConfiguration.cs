/*
 * Times the full matrix capture programming calls of the total focusing method configuration. Each
 * of these calls restarts one shared stopwatch, runs the base implementation, then reports the
 * elapsed time to the statistics singleton. The filter id accessors also restart that stopwatch
 * before delegating.
 */
using System.Collections.Generic;
using System.Diagnostics;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Programming.Online;

namespace Minoza.BusinessCore.Diagnostic
{
    class TimedTfmConfiguration : TotalFocusingMethodConfiguration
    {
        /// <summary>
        /// Shared by every override; each call restarts it first, so a reading covers only the base
        /// call just made.
        /// </summary>
        private readonly Stopwatch _watch;

        public TimedTfmConfiguration(IUltrasoundDataProducer dataProducer) : base(dataProducer)
        {
            _watch = new Stopwatch();
        }

        public override ushort GetFilterId()
        {
            _watch.Restart();
            return base.GetFilterId();
        }

        public override void SetFilterId(ushort filterId)
        {
            _watch.Restart();
            base.SetFilterId(filterId);
        }

        public override void SetFullMatrixCaptureProgrammingParameters(List<byte> pulsers, List<byte> receivers,
            byte elementaryAScanDecimationFactor, bool tfmEnvelopeEnabled, double elementaryAScanStart,
            double elementaryAScanLength, ushort inputGain, double pulseWidth, bool isPhaseTfmEnabled)
        {
            _watch.Restart();
            base.SetFullMatrixCaptureProgrammingParameters(pulsers, receivers, elementaryAScanDecimationFactor,
                tfmEnvelopeEnabled, elementaryAScanStart, elementaryAScanLength, inputGain, pulseWidth,
                isPhaseTfmEnabled);
            // Elapsed is read after the base call returns, so it includes all base programming
            // work; with no statistics instance the sample is dropped.
            Statistics.Instance?.AddFmcProgramming(_watch.Elapsed);
        }

        public override void UpdateFullMatrixCaptureSettings(List<byte> pulsers, List<byte> receivers,
            byte elementaryAScanDecimationFactor, bool tfmEnvelopeEnabled, bool isPhaseTfmEnabled)
        {
            _watch.Restart();
            base.UpdateFullMatrixCaptureSettings(pulsers, receivers, elementaryAScanDecimationFactor,
                tfmEnvelopeEnabled, isPhaseTfmEnabled);
            // Reported through its own statistics method, apart from full programming timings.
            Statistics.Instance?.AddFmcUpdateSettings(_watch.Elapsed);
        }
    }
}
