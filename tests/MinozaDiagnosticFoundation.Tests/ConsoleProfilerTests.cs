/*
 * Drives the console profiler with one object that plays scenario, result, factory, result builder
 * and report, so every call the profiler makes is counted. The profiler asks the factory for
 * scenarios for the set duration, runs and cleans up each one, prints its name and statistics, and
 * hands the results to its handlers. The XML handler collects the results and saves a merged
 * report under a name built by a function. Console output is redirected and restored in finally so
 * that later tests keep the real stdout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.DiagnosticFoundation;
using Minoza.DiagnosticFoundation.Profiling;
using Xunit;

namespace MinozaDiagnosticFoundation.Tests
{
    public class ConsoleProfilerTests
    {
        /// <summary>
        /// Every role returns this object itself, and its counters record the Run and Cleanup calls
        /// and where the report was saved.
        /// </summary>
        private class Scenario : IScenario, IResult, IScenarioResult, IScenarioFactory, IScenarioResultBuilder, IReport
        {
            public int Runs, Cleanups;
            public readonly List<IScenarioResult> Results = new List<IScenarioResult>();
            public string SavedTo;
            public string Name => "s1";
            public string FormatedDescription => "one scenario";
            public void Initialize() { }
            public void Run() { Runs++; }
            public void Cleanup() { Cleanups++; }
            public string GenerateFormatedResults(long ms) => "fine";
            public IResult GenerateResults(long ms) => this;
            public IReadOnlyList<IScenario> CreateScenarios(TimeSpan duration) => new[] { this };
            public IScenarioResult CreateScenarioResult(IScenario scenario, IResult result) => this;
            public void AddScenarioResult(IScenarioResult result) { Results.Add(result); }
            public void SaveToFile(string fileName) { SavedTo = fileName; }
        }

        [Fact]
        public void ConsoleProfiler_RunsScenarios_AndHandsResultsToHandlers()
        {
            var scenario = new Scenario();
            var diagnostic = new Diagnostic(new DiagnosticSettings());
            var profiler = new ConsoleProfiler(scenario, diagnostic) { ProfilingDuration = TimeSpan.FromSeconds(1), RunAllScenario = true };
            // The name function appends .xml to the base name it receives, which is why the report
            // ends up as MergedReport.xml.
            var xml = new XmlResultHandler(n => n + ".xml", scenario, scenario);
            profiler.ResultHandlers.Add(xml);
            var console = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                profiler.Run();
                // An unknown name stops the batch before anything runs.
                new ConsoleProfiler(scenario, diagnostic) { ProfilingDuration = TimeSpan.FromSeconds(1), ScenariosToRun = new[] { "nope" } }.Run();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The report is saved after both profiler runs, when the handler holds the result of
            // the single completed run.
            xml.SaveReport();

            // Exactly one run and one cleanup happen, because the second profiler's unknown
            // scenario name ran nothing.
            Assert.Equal(1, scenario.Runs);
            Assert.Equal(1, scenario.Cleanups);
            Assert.Single(scenario.Results);
            Assert.Equal("MergedReport.xml", scenario.SavedTo);
            Assert.Contains("Scenario name : s1", console.ToString());
            Assert.Contains("Statistics : fine", console.ToString());
        }
    }
}
