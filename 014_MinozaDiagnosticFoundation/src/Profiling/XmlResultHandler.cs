/*
 * Collects each handled scenario's results into one shared report and writes that report to a file
 * on request. Each HandleResult call asks the scenario for its results over the duration in whole
 * milliseconds. It wraps them in a scenario result and adds that to the report. SaveReport asks
 * the name delegate for a file name and saves the report under it.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class XmlResultHandler : IResultHandler
    {
        public delegate string ReportNameGenerationHandler(string scenarioName);

        private const string MergedReportName = "MergedReport";

        private readonly ReportNameGenerationHandler _reportNameGenerationHandler;
        private readonly IScenarioResultBuilder _scenarioResultBuilder;
        private readonly IReport _report;

        public XmlResultHandler(ReportNameGenerationHandler reportNameGenerationHandler, IScenarioResultBuilder scenarioResultBuilder, IReport report)
        {
            // Each dependency is required, and a null one raises ArgumentException.
            if (reportNameGenerationHandler == null)
                throw new ArgumentException("Need a valid name generator.");
            if (scenarioResultBuilder == null)
                throw new ArgumentException("Need a valid scenario result builder.");
            if (report == null)
                throw new ArgumentException("Need a valid report.");

            _reportNameGenerationHandler = reportNameGenerationHandler;
            _scenarioResultBuilder = scenarioResultBuilder;
            _report = report;
        }

        public void HandleResult(IScenario scenario, TimeSpan profilingDuration)
        {
            IResult result = scenario.GenerateResults((long)profilingDuration.TotalMilliseconds);
            IScenarioResult scenarioResult = _scenarioResultBuilder.CreateScenarioResult(scenario, result);
            _report.AddScenarioResult(scenarioResult);
        }

        public void SaveReport()
        {
            // The delegate receives the fixed name "MergedReport", not a scenario name, so every
            // scenario handled so far goes into one file.
            string filename = _reportNameGenerationHandler(MergedReportName);
            _report.SaveToFile(filename);
        }
    }
}
