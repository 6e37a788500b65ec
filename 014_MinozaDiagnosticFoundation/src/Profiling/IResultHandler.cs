/*
 * Handles the outcome of one scenario profiled for a given duration.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public interface IResultHandler
    {
        void HandleResult(IScenario scenario, TimeSpan profilingDuration);
    }
}
