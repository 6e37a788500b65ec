/*
 * Times blocks of code into one accumulation. Each GetScope starts a fresh stopwatch, and
 * disposing that scope adds the elapsed milliseconds to the accumulation as one sample.
 */
using System;
using System.Diagnostics;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Each scope adds its duration in milliseconds to the accumulation when disposed.
    /// </summary>
    public class TimerScopeProvider : ITimerScopeProvider
    {
        private readonly Accumulation _accumulation;

        /// <summary>
        /// The constructor is internal, so only this assembly can bind a provider to an
        /// accumulation.
        /// </summary>
        internal TimerScopeProvider(Accumulation accumulation)
        {
            _accumulation = accumulation;
        }

        public IDisposable GetScope()
        {
            // Every call returns an independent scope, so overlapping or nested scopes each add
            // their own sample.
            return new AccumulationScope(_accumulation);
        }

        private sealed class AccumulationScope : IDisposable
        {
            private readonly Accumulation _accumulation;
            /// <summary>
            /// The stopwatch starts in the field initializer, so timing begins as soon as GetScope
            /// builds the scope.
            /// </summary>
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

            public AccumulationScope(Accumulation accumulation)
            {
                _accumulation = accumulation;
            }

            public void Dispose()
            {
                _stopwatch.Stop();
                _accumulation.Add(_stopwatch.Elapsed.TotalMilliseconds);
            }
        }
    }
}
