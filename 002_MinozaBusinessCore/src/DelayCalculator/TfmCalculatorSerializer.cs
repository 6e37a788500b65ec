/*
 * Writes debug dumps of delay calculator input to disk: XML setup reports and CSV matrix dumps go
 * into a subdirectory of the running directory, and XML crash reports go into the crash reports
 * directory. The constructor creates both directories, clears earlier XML logs and resumes crash
 * report numbering after the highest existing number. If creating a directory fails, `_serialize`
 * stays false and every later write is skipped. Each public write also checks its own
 * `DebugOptions` flag. Write errors are caught and sent as warnings rather than thrown to the
 * calculator.
 */
namespace Minoza.BusinessCore.DelayCalculator
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    using Diagnostic;

    using Diagnostics;
    using Diagnostics.Model;
    using Foundation;

    using FullMatrixCapture.TfmDelayCalculator;

    using Model;
    using Model.UltrasoundTechnology.TotalFocusingMethod;

    internal class TfmCalculatorSerializer
    {
        /// <summary>
        /// Definition of log subdirectory
        /// </summary>
        public const string LogSubdirectory = "TfmCalculatorLog";

        /// <summary>
        /// Root directory of serialization
        /// </summary>
        private static readonly string LogDirectory = GetLogDirectory();

        /// <summary>
        /// Root directory of Crash reports
        /// </summary>
        private static readonly string CrashReportsDirectory = CrashReports.CrashReportsSubdirectory;

        /// <summary>
        /// Running counters for file names; each is incremented before use, so the first file of
        /// each kind ends in _1.
        /// </summary>
        private int _logSetupCount;
        private int _logAimCount;
        private int _crashReportCount;
        /// <summary>
        /// Set to false only by the constructor when directory creation throws; it gates every
        /// write method.
        /// </summary>
        private readonly bool _serialize = true;

        internal TfmCalculatorSerializer()
        {
            try
            {
                Directory.CreateDirectory(LogDirectory);
                Directory.CreateDirectory(CrashReportsDirectory);
            }
            catch (Exception exception)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, exception.Message);
                this._serialize = false;
            }

            if (this._serialize)
            {
                // Clearing happens per instance, so XML setup logs from an earlier instance are
                // removed when a new serializer is built.
                EraseAllFilesInLogDirectory();

                // Numbering continues from the reports already on disk, so reports from earlier
                // runs are not overwritten.
                this.UpdateCrashReportCount();
            }
        }

        /// <summary>
        /// CallerMemberName stores the calling method's name in the report.
        /// </summary>
        public void SerializeSetupIfRequested(TfmCalculatorParametersBase parameters, [CallerMemberName] string callerMemberName = "")
        {
            if (DebugOptions.TfmCalcSerializeSetup && this._serialize)
            {
                this.WriteParametersToFile(GetSetupLogFileName(++this._logSetupCount), null, parameters, callerMemberName);
            }
        }

        public void SerializeAimIfRequested(double[,] aim)
        {
            if (!DebugOptions.TfmCalcSerializeAim || !this._serialize)
            {
                return;
            }

            try
            {
                using (var streamWriter = new StreamWriter(GetAimLogFileName(++this._logAimCount)))
                {
                    // The outer loop runs over dimension 1, so each CSV line holds one j index
                    // with all i values. For example, a [3,2] array gives 2 lines of 3 values.
                    for (int j = 0; j < aim.GetLength(1); j++)
                    {
                        for (int i = 0; i < aim.GetLength(0); i++)
                        {
                            // The invariant culture always writes '.' as the decimal point, so a
                            // culture whose decimal separator is a comma cannot break the comma
                            // separation.
                            var v = aim[i, j].ToString(CultureInfo.InvariantCulture);
                            if (i == 0)
                            {
                                streamWriter.Write(v);
                            }
                            else
                            {
                                streamWriter.Write("," + v);
                            }
                        }

                        streamWriter.Write("\n");
                    }
                }
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, "Can not write AIM log file: " + e.Message);
            }
        }

        public void WriteCrashReportIfRequested(Exception error, TfmCalculatorParametersBase parameters, [CallerMemberName] string callerMemberName = "")
        {
            // The error is logged even when crash reports are disabled.
            DiagnosticsLibrary.SendMessage(LevelEnum.Warning, error.Message);
            DiagnosticsLibrary.SendMessage(LevelEnum.Warning, error.StackTrace);

            if (!DebugOptions.TfmCalcSerializeCrashReportOnError || !this._serialize)
            {
                return;
            }

            this.WriteParametersToFile(GetNextCrashReportFilePathName(++this._crashReportCount), error, parameters, callerMemberName);
        }

        private void UpdateCrashReportCount()
        {
            // The counter starts at -1 and is clamped to 0 at the end. With no matching files the
            // next report is _1; if the highest existing report is _7, the next is _8.
            int maxCount = -1;
            var info = new DirectoryInfo(CrashReportsDirectory);

            foreach (var file in info.EnumerateFiles("TfmCalculatorCrashReport_*.xml"))
            {
                // Names that fail to parse yield zero or a negative value, so Math.Max ignores
                // them.
                var count = ParseNumber(file.Name);
                maxCount = Math.Max(maxCount, count);
            }

            this._crashReportCount = Math.Max(0, maxCount);
        }

        private static int ParseNumber(string fileName)
        {
            try
            {
                int count = 0;
                // The C runtime sscanf returns the number of fields it assigned. This pattern must
                // match the search mask used by UpdateCrashReportCount and the name built by
                // GetNextCrashReportFilePathName.
                int sscanfCount = Msvcrt.sscanf(fileName, "TfmCalculatorCrashReport_%d.xml", out count);
                // A parsed number is returned only when at least one field matched; otherwise the
                // non-positive sscanf result is returned.
                return sscanfCount > 0 ? count : sscanfCount;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void WriteParametersToFile(string filePathName, Exception error, TfmCalculatorParametersBase parameters, [CallerMemberName] string callerMemberName = "")
        {
            try
            {
                var serializedData = new DelayCalculatorCLI.PwiCalculatorSetupReport(callerMemberName, error)
                {
                    Setup = parameters.TfmSetup,
                    GridInfoForDelays = parameters.GridInfoForDelays,
                    GridInfoForZoneOfInfluence = parameters.GridInfoForAim,
                    RayInfoInTransmission = parameters.PairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Transmission),
                    RayInfoInReception = parameters.PairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Reception),
                    ActiveElementsInTransmission = new System.Collections.Generic.List<DelayCalculatorCLI.ElementPosition>(parameters.PairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Transmission)),
                    ActiveElementsInReception = new System.Collections.Generic.List<DelayCalculatorCLI.ElementPosition>(parameters.PairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Reception)),
                    ScattererInfo = parameters.Scatterer
                };

                // Plane wave imaging reports also carry the VSA parameters. Other capture types
                // are written as the TFM report type.
                if (parameters.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
                {
                    serializedData.VsaSetup = parameters.VsaParameters;
                    Write(filePathName, serializedData);
                }
                else
                {
                    // Write<T> builds its XmlSerializer from the static type argument, so this
                    // cast selects the TFM report type for serialization.
                    Write(filePathName, (DelayCalculatorCLI.TfmCalculatorSetupReport)serializedData);
                }
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Warning, e.StackTrace);
            }
        }

        private static void Write<T>(string path, T settings)
        {
            using (var writer = new StreamWriter(path))
            {
                // The serializer is built per call from typeof(T), not from the object's runtime
                // type.
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, settings);
            }
        }

        private static string GetSetupLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, string.Format("TfmCalculatorSetup_{0}.xml", fileNumber));
        }

        private static string GetAimLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, string.Format("TfmCalculatorAIM_{0}.csv", fileNumber));
        }

        private static string GetLogDirectory()
        {
            return Path.Combine(DirectoryHelper.GetRunningDirectory(), LogSubdirectory);
        }

        private static string GetNextCrashReportFilePathName(int fileNumber)
        {
            // The name pattern matches the one that UpdateCrashReportCount enumerates and parses.
            return string.Format("{0}\\TfmCalculatorCrashReport_{1}.xml", CrashReportsDirectory, fileNumber);
        }

        private static void EraseAllFilesInLogDirectory()
        {
            var info = new DirectoryInfo(LogDirectory);

            // A file that throws IOException on delete is left in place, and the loop continues.
            foreach (var file in info.EnumerateFiles("*.xml"))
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

        /// <summary>
        /// P/Invoke binding used only to parse the number out of crash report file names.
        /// </summary>
        private static class Msvcrt
        {
            [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int sscanf(string buffer, string format, out int count);
        }
    }
}
