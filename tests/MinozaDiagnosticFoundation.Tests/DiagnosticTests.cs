/*
 * Drives the diagnostic layer end to end: a log4net configuration and a settings file are written
 * beside the test assembly, a Diagnostic instance runs, and the fact checks the log text, timer
 * accumulations and XML output it leaves. Other facts round-trip DiagnosticSettings through files,
 * including missing and locked ones, and start a performance monitor with no monitor program
 * present. Because the facts write files in shared locations and a second live Diagnostic is
 * refused, the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using Minoza.DiagnosticFoundation;
using Minoza.Foundation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MinozaDiagnosticFoundation.Tests
{
    public class DiagnosticTests
    {
        /// <summary>
        /// FileShare.ReadWrite lets the log be read even while the file appender may still hold it
        /// open.
        /// </summary>
        private static string ReadShared(string path)
        {
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void Diagnostic_LogsLinesAndScopes_AndOutputsTimerAccumulations()
        {
            var dir = DirectoryHelper.GetRunningDirectory();
            var name = typeof(DiagnosticTests).Assembly.GetName().Name;
            // The running directory is joined with no separator added, so it has to end in one for
            // these paths to land inside it.
            var logFile = dir + name + ".log";
            // The log4net config sends INFO and above to a fresh file (appendToFile false) as
            // "LEVEL message" lines, the form the Contains checks below match.
            File.WriteAllText(dir + name + ".log4net",
                $"<log4net><appender name=\"f\" type=\"log4net.Appender.FileAppender\"><file value=\"{logFile}\" /><appendToFile value=\"false\" />" +
                "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%level %message%newline\" /></layout></appender>" +
                "<root><level value=\"INFO\" /><appender-ref ref=\"f\" /></root></log4net>");
            // Turns on diagnostics with logger and XML output in the .diag file that the finally
            // block removes again.
            DiagnosticSettings.Save(dir + name + ".diag", new DiagnosticSettings { Diagnostic = true, LoggerOutput = true, XmlOutput = true });
            try
            {
                using (var diagnostic = new Diagnostic())
                {
                    // The accumulator is reset first so the counts checked below come only from
                    // this fact.
                    diagnostic.Accumulator.Reset();
                    Assert.True(diagnostic.Logger.IsEnabled);
                    diagnostic.Logger.LogWarning("careful");
                    using (diagnostic.Scope("work")) { }
                    // The Start/Stop pair and the scope each record one timing on "t", which is
                    // why the output reports count 2.
                    diagnostic.TimerMonitor.Start("t");
                    diagnostic.TimerMonitor.Stop("t");
                    using (diagnostic.TimerMonitor.GetScope("t")) { }
                    diagnostic.AccumulationOutputer.Output();
                }
                var log = ReadShared(logFile);
                // The logged warning carries the calling method's name in brackets between the
                // level and the text.
                Assert.Contains("WARN [Diagnostic_LogsLinesAndScopes_AndOutputsTimerAccumulations] careful", log);
                Assert.Contains("work - IN", log);
                Assert.Contains("work - OUT", log);
                Assert.Contains("t : count 2", log);
                // The XML output is opened by a bare file name, so it is looked for in the current
                // directory rather than in dir.
                Assert.Contains("<Count>2</Count>", File.ReadAllText(name + Diagnostic.XmlOutputFileSuffix));
            }
            finally
            {
                // The settings file is removed even when an assertion above fails.
                File.Delete(dir + name + ".diag");
            }
        }

        [Fact]
        public void Settings_RoundTrip_MissingFileGivesDefaults_AndAdjustRules()
        {
            var path = Path.GetTempFileName();
            DiagnosticSettings.Save(path, new DiagnosticSettings { Diagnostic = true, LoggerOutput = true, PerformanceMonitor = true });
            var loaded = DiagnosticSettings.LoadOrDefault(path);
            Assert.True(loaded.Diagnostic && loaded.LoggerOutput && loaded.PerformanceMonitor);

            // A path with no file behind it yields default settings, with Diagnostic off.
            Assert.False(DiagnosticSettings.LoadOrDefault(path + ".missing").Diagnostic);

            // Diagnostic off discards the rest; the monitor needs an output.
            DiagnosticSettings.Save(path, new DiagnosticSettings { LoggerOutput = true });
            Assert.False(DiagnosticSettings.LoadOrDefault(path).LoggerOutput);
            DiagnosticSettings.Save(path, new DiagnosticSettings { Diagnostic = true, PerformanceMonitor = true });
            Assert.False(DiagnosticSettings.LoadOrDefault(path).PerformanceMonitor);
            File.Delete(path);
        }

        [Fact]
        public void Settings_LockedFile_GivesDefaults()
        {
            var path = Path.GetTempFileName();
            DiagnosticSettings.Save(path, new DiagnosticSettings { Diagnostic = true });
            // Holding the file with FileShare.None makes the read fail, and LoadOrDefault falls
            // back to defaults instead of throwing.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.False(DiagnosticSettings.LoadOrDefault(path).Diagnostic);
            File.Delete(path);
        }

        [Fact]
        public void PerformanceMonitor_WithoutMonitorProgram_StartsNothing()
        {
            // A fresh folder guarantees no ResourcesMonitor.exe exists at the configured path.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var csv = Path.Combine(dir, "out.csv");
            // The CSV exists beforehand with one line of values.
            File.WriteAllText(csv, "0;1;2;3;4;5\n");
            var settings = new DiagnosticSettings
            {
                Diagnostic = true, LoggerOutput = true, PerformanceMonitor = true,
                ResourceMonitorExePath = Path.Combine(dir, "ResourcesMonitor.exe"), ResourceMonitorOutputPath = csv
            };
            using (var diagnostic = new Diagnostic(settings))
            {
                // Even with no monitor program present, the instance is of the type named
                // PerformanceMonitor, and Start and Stop run without throwing.
                Assert.Equal("PerformanceMonitor", diagnostic.PerformanceMonitor.GetType().Name);
                diagnostic.PerformanceMonitor.Start();
                diagnostic.PerformanceMonitor.Stop();
                // Outputs and the monitor belong to one live instance only.
                Assert.Throws<Exception>(() => new Diagnostic(settings));
            }
            // The existing output CSV survives Start, Stop and disposal of the Diagnostic.
            Assert.True(File.Exists(csv));
            Directory.Delete(dir, true);
        }
    }
}
