/*
 * Writes the TFM calculator's debug output to disk: setup and crash reports as XML, and AIM grids
 * as CSV. The constructor creates the log and crash report directories, clears old XML logs, and
 * continues crash report numbering from the files already there. If a directory cannot be created,
 * it turns off file output for every IfRequested method. Each of those methods also checks its own
 * DebugOptions flag, increments its own counter before use, and logs write failures at Debug level
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using DelayCalculatorCLI;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Foundation;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    internal class TfmCalculatorSerializer
    {
        internal TfmCalculatorSerializer()
        {
            try
            {
                Directory.CreateDirectory(LogDirectory);
                Directory.CreateDirectory(CrashReportsDirectory);
            }
            catch (Exception ex)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, ex.Message);
                _serialize = false;
                return;
            }

            // This step is reached only when both directories were created. It clears XML setup
            // logs left by earlier runs, since setup numbering restarts at 1 for each instance.
            EraseAllFilesInLogDirectory();

            // New crash reports continue numbering after the highest existing one instead of
            // overwriting it.
            UpdateCrashReportCount();
        }

        public void SerializeSetupIfRequested(TfmCalculatorParametersBase parameters,
            [CallerMemberName] string callerMemberName = "")
        {
            if (DebugOptions.TfmCalcSerializeSetup && _serialize)
            {
                var file = GetSetupLogFileName(++_logSetupCount);
                WriteParametersToFile(file, null, parameters, callerMemberName);
            }
        }

        public void SerializeAimIfRequested(double[,] aim)
        {
            if (!DebugOptions.TfmCalcSerializeAim || !_serialize)
                return;
            try
            {
                using (var outFile = new StreamWriter(GetAimLogFileName(++_logAimCount)))
                {
                    // Each CSV line is one index of the second dimension, with the values along
                    // the first dimension separated by commas. For example, a 3 by 2 array gives 2
                    // lines of 3 values. Invariant culture keeps '.' as the decimal separator
                    // whatever the system locale is.
                    for (int index = 0; index < aim.GetLength(1); ++index)
                    {
                        for (int index2 = 0; index2 < aim.GetLength(0); ++index2)
                        {
                            string value = aim[index2, index].ToString(CultureInfo.InvariantCulture);
                            if (index2 == 0)
                                outFile.Write(value);
                            else
                                outFile.Write("," + value);
                        }
                        outFile.Write("\n");
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, "Can not write AIM log file: " + ex.Message);
            }
        }

        public void WriteCrashReportIfRequested(Exception error, TfmCalculatorParametersBase parameters,
            [CallerMemberName] string callerMemberName = "")
        {
            // The message and stack trace reach the debug log even when crash report files are
            // turned off.
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug, error.Message);
            DiagnosticsLibrary.SendMessage(LevelEnum.Debug, error.StackTrace);
            if (!DebugOptions.TfmCalcSerializeCrashReportOnError || !_serialize)
                return;
            var file = GetNextCrashReportFilePathName(++_crashReportCount);
            WriteParametersToFile(file, error, parameters, callerMemberName);
        }

        private void UpdateCrashReportCount()
        {
            // Example: existing reports _3 and _7 give a count of 7, so the next report is _8.
            // With no reports the count is 0 and the first is _1. Names that do not parse yield 0
            // or -1, so they never raise the count.
            var highestExistingReportNumber = -1;
            var crashReportsDirectory = new DirectoryInfo(CrashReportsDirectory);
            foreach (var file in crashReportsDirectory.EnumerateFiles("TfmCalculatorCrashReport_*.xml"))
            {
                var crashReportNumber = ParseNumber(file.Name);
                highestExistingReportNumber = Math.Max(highestExistingReportNumber, crashReportNumber);
            }

            _crashReportCount = Math.Max(0, highestExistingReportNumber);
        }

        private static int ParseNumber(string fileName)
        {
            try
            {
                var message = 0;
                // sscanf returns how many fields it assigned. For TfmCalculatorCrashReport_12.xml
                // it assigns 12, which is returned; otherwise the non-positive count itself is
                // returned. Any exception, including failure to load the native library, gives -1.
                var count = Msvcrt.sscanf(fileName, "TfmCalculatorCrashReport_%d.xml", out message);
                return count > 0 ? message : count;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void WriteParametersToFile(string filePathName, Exception error, TfmCalculatorParametersBase parameters,
            [CallerMemberName] string callerMemberName = "")
        {
            try
            {
                var pwiSetup = new PwiCalculatorSetupReport(callerMemberName, error);
                // The fields are filled through the TfmCalculatorSetupReport cast. For
                // MatrixCaptureType.PlaneWaveImaging the object is written as
                // PwiCalculatorSetupReport with VsaSetup added; otherwise it is written as
                // TfmCalculatorSetupReport. Write<T> builds its XmlSerializer from that static
                // type.
                var tfmSetup = (TfmCalculatorSetupReport) pwiSetup;
                tfmSetup.Setup = parameters.TfmSetup;
                tfmSetup.GridInfoForDelays = parameters.GridInfoForDelays;
                tfmSetup.GridInfoForZoneOfInfluence = parameters.GridInfoForAim;
                tfmSetup.RayInfoInTransmission = parameters.PairRayInfo.GetRayInformation(TransmitReceiveMode.Transmission);
                tfmSetup.RayInfoInReception = parameters.PairRayInfo.GetRayInformation(TransmitReceiveMode.Reception);
                tfmSetup.ActiveElementsInTransmission = new List<ElementPosition>(
                    parameters.PairActiveElements.GetActiveElements(TransmitReceiveMode.Transmission));
                tfmSetup.ActiveElementsInReception = new List<ElementPosition>(
                    parameters.PairActiveElements.GetActiveElements(TransmitReceiveMode.Reception));
                tfmSetup.ScattererInfo = parameters.Scatterer;
                if (parameters.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
                {
                    pwiSetup.VsaSetup = parameters.VsaParameters;
                    Write(filePathName, pwiSetup);
                }
                else
                {
                    Write(filePathName, tfmSetup);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or writing the report is logged at Debug level and
                // not rethrown.
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, ex.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Debug, ex.StackTrace);
            }
        }

        private static void Write<T>(string path, T settings)
        {
            using (StreamWriter streamWriter = new StreamWriter(path))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(streamWriter, settings);
            }
        }

        private static string GetSetupLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, $"TfmCalculatorSetup_{fileNumber}.xml");
        }

        private static string GetAimLogFileName(int fileNumber)
        {
            return Path.Combine(LogDirectory, $"TfmCalculatorAIM_{fileNumber}.csv");
        }

        private static string GetLogDirectory()
        {
            return Path.Combine(DirectoryHelper.GetRunningDirectory(), LogSubdirectory);
        }

        private static string GetNextCrashReportFilePathName(int fileNumber)
        {
            return $"{CrashReportsDirectory}\\TfmCalculatorCrashReport_{fileNumber}.xml";
        }

        private static void EraseAllFilesInLogDirectory()
        {
            var logDirectory = new DirectoryInfo(LogDirectory);
            // Only .xml files are deleted, so .csv AIM files stay until a new file with the same
            // number overwrites them. A file whose deletion fails with IOException is left in
            // place.
            foreach (var file in logDirectory.EnumerateFiles("*.xml"))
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

        private static class Msvcrt
        {
            [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern int sscanf(
                [MarshalAs(UnmanagedType.LPStr)] string buffer,
                [MarshalAs(UnmanagedType.LPStr)] string format, out int count);
        }

        /// <summary>
        /// These per-instance counters are incremented before use, so file numbers start at 1.
        /// </summary>
        private int _logSetupCount;

        private int _logAimCount;

        private int _crashReportCount;

        /// <summary>
        /// The constructor clears this when it cannot create the directories. The three IfRequested
        /// methods then write no files, but WriteParametersToFile does not check it.
        /// </summary>
        private readonly bool _serialize = true;

        public const string LogSubdirectory = "TfmCalculatorLog";

        /// <summary>
        /// Computed once, when the class is first used, from the running directory plus
        /// LogSubdirectory.
        /// </summary>
        private static readonly string LogDirectory = GetLogDirectory();

        private static readonly string CrashReportsDirectory = CrashReports.CrashReportsSubdirectory;
    }
}
