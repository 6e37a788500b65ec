/*
 * Turns each accumulation in a batch into one information line and sends it to the injected
 * ILogger. The base class chooses the batch and fills in timer ratios before Write runs.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Writes one log line per accumulation.
    /// </summary>
    public class AccumulationLogger : AccumulationOutputer
    {
        private readonly ILogger _logger;

        public AccumulationLogger(ILogger logger, AccumulationCollection accumulations) : base(accumulations)
        {
            _logger = logger;
        }

        protected override void Write(List<Accumulation> accumulations)
        {
            foreach (var a in accumulations)
            {
                // ProcessRatio is null unless the base class had a total duration and the
                // accumulation is a timer. Under the invariant culture, P1 turns 0.25 into "25.0
                // %" after the average.
                var ratio = a.ProcessRatio == null ? "" : string.Format(CultureInfo.InvariantCulture, ", ratio {0:P1}", a.ProcessRatio);
                // Placeholder 5 repeats the unit after min, max, total and average. The second
                // argument tags the line with the class name.
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                    "{0} : count {1}, min {2} {5}, max {3} {5}, total {4} {5}, average {6} {5}{7}",
                    a.Name, a.Count, a.Minimum, a.Maximum, a.Total, a.Unit, a.Average, ratio), nameof(AccumulationLogger));
            }
        }
    }
}
