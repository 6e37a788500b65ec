/*
 * Prints a scenario's formatted results to the console between a header and a footer. It asks the
 * scenario to format them for the profiling duration in milliseconds.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    internal class PrintToConsoleResultHandler : IResultHandler
    {
        private const string ResultHeader = "--------------- Results ---------------";
        private const string ScenarioNameFormat = "Scenario name : {0}";
        private const string StatisticsFormat = "Statistics : {0}";
        private const string ResultFooter = "---------------------------------------";

        public void HandleResult(IScenario scenario, TimeSpan profilingDuration)
        {
            // The cast drops the fractional milliseconds, so 1500.7 ms becomes 1500.
            String scenarioOutput = scenario.GenerateFormatedResults((long)(profilingDuration.TotalMilliseconds));
            Console.WriteLine();
            Console.WriteLine(ResultHeader);
            Console.WriteLine(String.Format(ScenarioNameFormat, scenario.Name));
            Console.WriteLine();
            Console.WriteLine(String.Format(StatisticsFormat, scenarioOutput));
            Console.WriteLine(ResultFooter);
            Console.WriteLine();
        }
    }
}
