/*
 * Every Output overload ends in Output(List). That overload sets each timer's ratio against the
 * configured total duration, then hands the list to the subclass's Write. The parameterless
 * overload snapshots the constructor's collection with ToList, and the single-item overload wraps
 * its argument in a list. The ratio only appears when SetTotalDuration was called first, and the
 * duration then applies to every later call.
 */
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Common part of the outputers: Output() writes the whole collection, and a total duration
    /// gives each timer its share of it before writing.
    /// </summary>
    public abstract class AccumulationOutputer : IAccumulationOutputer
    {
        private readonly AccumulationCollection _accumulations;
        private double _totalDurationSeconds;

        protected AccumulationOutputer(AccumulationCollection accumulations)
        {
            _accumulations = accumulations;
        }

        public void Output(Accumulation accumulation)
        {
            Output(new List<Accumulation> { accumulation });
        }

        public void Output(List<Accumulation> accumulations)
        {
            // A zero or negative duration skips the step, so ProcessRatio keeps whatever value the
            // accumulation already held. Totals are in milliseconds, so a 250 ms timer over 2 s
            // gives 250 / 2000 = 0.125, written onto the accumulation object itself.
            if (_totalDurationSeconds > 0)
                foreach (var accumulation in accumulations)
                    if (accumulation.IsTimer)
                        accumulation.ProcessRatio = accumulation.Total / (_totalDurationSeconds * 1000.0);
            Write(accumulations);
        }

        public void Output()
        {
            Output(_accumulations.ToList());
        }

        public void SetTotalDuration(double totalDurationSeconds)
        {
            _totalDurationSeconds = totalDurationSeconds;
        }

        protected abstract void Write(List<Accumulation> accumulations);
    }
}
