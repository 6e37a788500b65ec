/*
 * Builds the read-only list of scenarios to profile for a duration.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public interface IScenarioFactory
    {
        IReadOnlyList<IScenario> CreateScenarios(TimeSpan profilingDuration);
    }
}
