/*
 * Wraps another ITfmCalculator and forwards every call to it, timing each call with a stopwatch
 * and reporting the elapsed time to the Statistics singleton when one exists. Before each
 * coefficient, delay or AIM calculation it has the wrapped calculator write its parameters to a
 * numbered XML file in a TfmCalculatorLog folder under the running directory, and CalculateAim
 * also writes the resulting matrix to a CSV file with the same number. The static constructor
 * prepares that folder once per process, and setup logging is on only if the folder exists
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    /// <summary>
    /// Observer which is responsible for storing every TfmCalculator method call on file named as "TfmCalculatorSetup_<LogCount>.xml" and "TfmCalculatorAIM_<LogCount>.csv".
    /// Log directory is "<CurrentExecutionDir>\TfmCalculatorLog".
    /// </summary>
    internal class TfmCalculatorLogger : ITfmCalculator
    {
        /// <summary>
        /// Shared by all instances, so file numbers keep rising across every wrapped calculator in
        /// the process; it is only incremented in LogSetup.
        /// </summary>
        private static int             _logCount;
        /// <summary>
        /// Set once in the static constructor; when false, no setup files are written and the
        /// counter stays unchanged.
        /// </summary>
        private readonly static bool   _logEnable;
        private static readonly string LogDirectory;
        /// <summary>
        /// One stopwatch per instance, restarted at the start of each timed call.
        /// </summary>
        private readonly Stopwatch _watch = new Stopwatch();

        internal ITfmCalculator TfmCalculator => _delegateTfmCalculator;

        private readonly ITfmCalculator _delegateTfmCalculator;

        static TfmCalculatorLogger()
        {
            LogDirectory = GetLogDirectory();
#pragma warning disable CS0168 // Variable is declared but never used
            // Any failure to create the folder is swallowed; the Directory.Exists check below then
            // decides whether logging is on.
            try
            {
                Directory.CreateDirectory(LogDirectory);
            }
            catch (Exception e)
            {
            }
#pragma warning restore CS0168 // Variable is declared but never used
            _logEnable = Directory.Exists(LogDirectory);
            
            if (_logEnable)
            {
                // Only *.xml files are removed, so setup files from a previous run are cleared
                // before numbering starts again at 1; a file whose deletion throws IOException is
                // skipped.
                EraseAllFilesInLogDirectory();
            }
        }

        public TfmCalculatorLogger(ITfmCalculator delegateTfmCalculator)
        {
            _delegateTfmCalculator = delegateTfmCalculator;
        }

        /// <summary>
        /// see <see cref="ITfmCalculator.Parameters"/>
        /// </summary>
        public TfmCalculatorParametersBase Parameters => _delegateTfmCalculator.Parameters;

        // see <see cref="ITfmCalculator.CalculateCoefficientsTfmDelays"/>
        public CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            // Setup is written before the stopwatch restarts, so the file write is not counted in
            // the reported time; the other calculation methods follow the same order.
            LogSetup();
            _watch.Restart();
            var coeff = _delegateTfmCalculator.CalculateCoefficientsTfmDelays(groupId);
            var stats = Statistics.Instance;
            // Statistics.Instance may be null, in which case the timing is dropped without error.
            stats?.AddTfmDelaysCoeffTfm(_watch.Elapsed);
            return coeff;
        }

        public CalculatorCoefficients CalculateCoefficientsVsaDelays(uint groupId)
        {
            LogSetup();
            _watch.Restart();
            var coeff = _delegateTfmCalculator.CalculateCoefficientsVsaDelays(groupId);
            var stats = Statistics.Instance;
            stats?.AddTfmDelaysCoeffVsaDelays(_watch.Elapsed);
            return coeff;
        }

        public System.Collections.Generic.List<System.Collections.Generic.List<double>> CalculateVsaProgrammingDelays(uint groupId)
        {
            LogSetup();
            _watch.Restart();
            var res = _delegateTfmCalculator.CalculateVsaProgrammingDelays(groupId);
            var stats = Statistics.Instance;
            stats?.AddTfmDelaysVsaProgramming(_watch.Elapsed);
            return res;
        }

        /// <summary>
        /// see <see cref="ITfmCalculator.CalculateMinMaxDelaysFromCoefficients"/>
        /// </summary>
        /// <param name="coefficients"></param>
        /// <param name="groupId"></param>
        public DelayCalculatorCLI.PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId, CalculatorCoefficients coefficients)
        {
            LogSetup();
            _watch.Restart();
            var res = _delegateTfmCalculator.CalculateMinMaxDelaysFromCoefficients(groupId, coefficients);
            var stats = Statistics.Instance;
            stats?.AddTfmDelaysCoeffMinMax(_watch.Elapsed);
            return res;
        }

        /// <summary>
        /// see <see cref="ITfmCalculator.CalculateAim"/>
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="sensitivityIndex"></param>
        /// <param name="isScattererDirectional"></param>
        /// <param name="scattererAngle"></param>
        public double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            LogSetup();
            _watch.Restart();
            var aim = _delegateTfmCalculator.CalculateAim(groupId, out sensitivityIndex, isScattererDirectional, scattererAngle);
            var stats = Statistics.Instance;
            stats?.AddTfmDelaysAim(_watch.Elapsed);
            // Called after timing is recorded and runs even when setup logging is off; the CSV
            // reuses the number of the latest setup file so the two files pair up.
            LogAim(aim);
            return aim;
        }

        /// <inheritdoc cref="ITfmCalculator.SetParametersForGroup"/>
        public void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
            // No setup file is written for this call; only the timing is recorded.
            _watch.Restart();
            _delegateTfmCalculator.SetParametersForGroup(contextGroup);
            var stats = Statistics.Instance;
            stats?.AddTfmDelaysSetParam(_watch.Elapsed);
        }

        ///<inheritdoc cref="ITfmCalculator.WriteParams"/>
        public void WriteParams(string filePathName, string callerMemberName = "")
        {
            _delegateTfmCalculator.WriteParams(filePathName, callerMemberName);
        }

        /// <summary>
        /// The compiler fills callerMemberName with the name of the calling method, e.g.
        /// CalculateAim, which is passed on to WriteParams.
        /// </summary>
        protected void LogSetup([CallerMemberName] string callerMemberName="")
        {
            if (_logEnable)
            {
                // Incremented before the name is built, so the first file is
                // TfmCalculatorSetup_1.xml.
                _logCount++;
                var filePathName = GetSetupLogFileName(_logCount);
                _delegateTfmCalculator.WriteParams(filePathName, callerMemberName);
            }
        }

        private void LogAim(double[,] aim)
        {
            try
            {
                using (var file = new StreamWriter(GetAimLogFileName(_logCount)))
                {
                    // Each CSV line holds one value of the second index, with the first index
                    // running across the columns; e.g. a 3 by 2 array gives two lines of three
                    // comma-separated values.
                    for (int j = 0; j < aim.GetLength(1); ++j)
                    {
                        for (int i = 0; i < aim.GetLength(0); ++i)
                        {
                            // The comma goes before every value except the first, so lines have no
                            // trailing separator.
                            if (i == 0)
                            {
                                file.Write($"{aim[i, j]}");
                            }
                            else
                            {
                                file.Write($",{aim[i, j]}");
                            }
                        }

                        // Lines end with a bare line feed whatever the platform.
                        file.Write("\n");
                    }
                }
            }
            catch (Exception e)
            {
                // Write errors, such as a folder that does not exist, are reported through the
                // diagnostics library instead of failing the call, whose result is still returned.
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, $"Can not write AIM leg file: {e.Message}");
            }
        }

        private string GetSetupLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, $"TfmCalculatorSetup_{fileNumber}.xml");
        }

        private string GetAimLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, $"TfmCalculatorAIM_{fileNumber}.csv");
        }

        private static string GetLogDirectory()
        {
            // The folder lies directly under the directory returned by GetRunningDirectory.
            return Path.Combine(Minoza.Foundation.DirectoryHelper.GetRunningDirectory(), "TfmCalculatorLog");
        }

        private static void EraseAllFilesInLogDirectory()
        {
            var directory = new DirectoryInfo(LogDirectory);

            // Files that are not XML, including the AIM CSV files, are left in place.
            foreach (var file in directory.EnumerateFiles("*.xml"))
            {
                try
                {
                    file.Delete();
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
