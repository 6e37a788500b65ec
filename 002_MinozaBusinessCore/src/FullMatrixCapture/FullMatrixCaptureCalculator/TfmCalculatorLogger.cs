/*
 * Decorates another ITfmCalculator and forwards every call to it. The four calculation calls and
 * SetParametersForGroup are timed with one per-instance Stopwatch, and each elapsed time goes to
 * Diagnostic.Statistics when an instance exists. Logging depends on a TfmCalculatorLog folder in
 * the running directory. If that folder exists, each calculation first writes the wrapped
 * calculator's parameters to a numbered XML file. CalculateAim also writes its matrix to a CSV
 * file that carries the same number. Folder setup and cleanup happen once, the first time the type
 * is used.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Minoza.Foundation;
using Minoza.Diagnostics;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    /// <summary>Calculates TFM near field delays and AIM</summary>
    internal class TfmCalculatorLogger: ITfmCalculator
    {
        /// <summary>
        /// Shared by all logger instances. Each logged LogSetup call raises it by one, and the new
        /// value numbers both the setup XML and any AIM CSV of that call.
        /// </summary>
        private static int _logCount;

        /// <summary>
        /// Set once by the static constructor. It is true only when the log folder exists after the
        /// create attempt.
        /// </summary>
        private static readonly bool _logEnable;
        private static readonly string LogDirectory;

        private readonly ITfmCalculator _delegateTfmCalculator;
        /// <summary>
        /// Restarted by each timed call, so its reading covers only that call's delegate.
        /// </summary>
        private readonly Stopwatch _watch;

        /// <summary>
        /// Folder creation errors are swallowed, and whether logging runs is decided afterwards by
        /// checking that the folder exists. At start, only the *.xml files left in the folder are
        /// removed.
        /// </summary>
        static TfmCalculatorLogger()
        {
            LogDirectory = GetLogDirectory();
            try
            {
                Directory.CreateDirectory(LogDirectory);
            }
            catch (Exception)
            {
            }
            _logEnable = Directory.Exists(LogDirectory);

            if (_logEnable)
            {
                EraseAllFilesInLogDirectory();
            }
        }

        public TfmCalculatorLogger(ITfmCalculator delegateTfmCalculator)
        {
            _watch = new Stopwatch();
            _delegateTfmCalculator = delegateTfmCalculator;
        }

        /// <summary>
        /// Exposes the wrapped calculator.
        /// </summary>
        internal ITfmCalculator TfmCalculator { get { return _delegateTfmCalculator; } }

        #region ITfmCalculator properties

        /// <inheritdoc />
        public TfmCalculatorParametersBase Parameters
        {
            get { return _delegateTfmCalculator.Parameters; }
            set { _delegateTfmCalculator.Parameters = value; }
        }

        #endregion

        #region ITfmCalculator methods

        /// <inheritdoc />
        public CalculatorCoefficients CalculateCoefficientsTfmDelays(uint groupId)
        {
            // LogSetup runs before the watch restarts, so the time spent writing the XML file is
            // not included in the recorded time.
            LogSetup();
            _watch.Restart();
            var delaysCalculatorCoefficients = _delegateTfmCalculator.CalculateCoefficientsTfmDelays(groupId);

            // The ?. operator skips recording when no statistics instance exists.
            Diagnostic.Statistics.Instance?.AddTfmDelaysCoeffReception(_watch.Elapsed);

            return delaysCalculatorCoefficients;
        }

        /// <inheritdoc />
        public DelayCalculatorCLI.PairBoundsDelays CalculateMinMaxDelaysFromCoefficients(uint groupId,
                                                                                         CalculatorCoefficients coefficients)
        {
            LogSetup();
            _watch.Restart();
            var delays = _delegateTfmCalculator.CalculateMinMaxDelaysFromCoefficients(groupId, coefficients);

            Diagnostic.Statistics.Instance?.AddTfmDelaysCoeffMinMax(_watch.Elapsed);

            return delays;
        }

        /// <inheritdoc />
        public double[,] CalculateAim(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            LogSetup();
            _watch.Restart();
            var aim = _delegateTfmCalculator.CalculateAim(groupId, out sensitivityIndex, isScattererDirectional, scattererAngle);

            Diagnostic.Statistics.Instance?.AddTfmDelaysAroi(_watch.Elapsed);

            // The AIM file is written after the time is recorded and uses the current _logCount.
            // If this is the first logged call, it produces TfmCalculatorSetup_1.xml and
            // TfmCalculatorAIM_1.csv.
            LogAim(aim);

            return aim;
        }

        /// <inheritdoc />
        public List<double[]> CalculateTcgGainMap(uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle)
        {
            LogSetup();
            _watch.Restart();
            var tcgGainMap = _delegateTfmCalculator.CalculateTcgGainMap(groupId, out sensitivityIndex, isScattererDirectional, scattererAngle);

            Diagnostic.Statistics.Instance?.AddTfmDelaysTcgGainMap(_watch.Elapsed);

            return tcgGainMap;
        }

        /// <inheritdoc />
        public void SetParametersForGroup(TotalFocusingMethodContextGroup contextGroup)
        {
            // No setup file is written here; only the time taken by the wrapped call is recorded.
            _watch.Restart();
            _delegateTfmCalculator.SetParametersForGroup(contextGroup);
            Diagnostic.Statistics.Instance?.AddTfmDelaysSetParam(_watch.Elapsed);
        }

        /// <inheritdoc />
        public void WriteParams(string filePathName, string callerMemberName = "")
        {
            _delegateTfmCalculator.WriteParams(filePathName, callerMemberName);
        }

        /// <inheritdoc />
        public bool IsConfiguredProbeLinearArray()
        {
            return _delegateTfmCalculator.IsConfiguredProbeLinearArray();
        }

        #endregion

        #region local methods

        /// <summary>
        /// [CallerMemberName] passes the calling method's name, such as CalculateAim, on to
        /// WriteParams. With logging off, nothing is written and the counter stays unchanged.
        /// </summary>
        protected void LogSetup([CallerMemberName] string callerMemberName = "")
        {
            if (_logEnable)
            {
                _logCount++;
                var setupLogFileName = GetSetupLogFileName(_logCount);
                _delegateTfmCalculator.WriteParams(setupLogFileName, callerMemberName);
            }
        }

        /// <summary>
        /// The first array dimension becomes the CSV columns and the second becomes the lines. A
        /// [3,2] matrix gives two lines of three comma-separated values, each ending in a line
        /// feed. _logEnable is not checked here, and any write failure is caught and reported as an
        /// error through DiagnosticsLibrary.
        /// </summary>
        private void LogAim(double[,] aim)
        {
            try
            {
                using (var sw = new StreamWriter(GetAimLogFileName(_logCount)))
                {
                    for (int row = 0; row < aim.GetLength(1); row++)
                    {
                        for (int col = 0; col < aim.GetLength(0); col++)
                        {
                            if (col == 0)
                            {
                                sw.Write($"{aim[col, row]}");
                            }
                            else
                            {
                                sw.Write($",{aim[col, row]}");
                            }

                        }
                        sw.Write("\n");
                    }
                }
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(
                                               Diagnostics.Model.LevelEnum.LOGGING_LEVEL_ERROR, "Can not write AIM leg file: " + e.Message);
            }
        }

        /// <summary>
        /// Setup files are named by call number, so the third logged call writes
        /// TfmCalculatorSetup_3.xml.
        /// </summary>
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
            return Path.Combine(DirectoryHelper.GetRunningDirectory(), "TfmCalculatorLog");
        }

        /// <summary>
        /// A delete that raises IOException is skipped so the remaining files are still removed.
        /// CSV files do not match the *.xml pattern and are left in place.
        /// </summary>
        private static void EraseAllFilesInLogDirectory()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(LogDirectory);
            foreach(FileInfo file in directoryInfo.EnumerateFiles("*.xml"))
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

        #endregion
    }
}
