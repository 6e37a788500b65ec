/*
 * Writes debug XML snapshots of delay-law calculations into a log folder under the process's
 * current directory, and each kind of snapshot has its own DebugOptions flag. Setup and crash
 * reports both go through SerializeSetupReport. Whether an exception is attached decides which
 * file suffix is used. Laws are written to their own file. Every file name embeds _logFileNumber,
 * so reports saved with the same number overwrite each other, and a new number comes from
 * IncrementFileNumber. The first effective call of IncrementFileNumber deletes earlier .xml files
 * and makes sure the folder exists. Every save catches and logs its own exceptions, then returns
 * the written path or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using DelayCalculatorCLI;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;

namespace Minoza.BusinessCore.DelayCalculator
{
    internal class DelayCalculatorSerializer
    {
        /// <summary>
        /// Chosen once in the constructor, so the two calculator kinds log to separate folders with
        /// separate file prefixes and their files do not mix.
        /// </summary>
        private readonly string _logSubDirectory;
        private readonly string _logRootFilename;

        /// <summary>
        /// Starts at 0, and IncrementFileNumber uses that 0 to detect its first call. The value is
        /// part of every file name: with 3, a setup report is named DelayCalculator3_setup.xml.
        /// </summary>
        private int _logFileNumber;

        internal DelayCalculatorSerializer(bool isNewCalculator)
        {
            if (isNewCalculator)
            {
                _logSubDirectory = "DelayCalculatorLog";
                _logRootFilename = "DelayCalculator";
            }
            else
            {
                _logSubDirectory = "HFocalCalculatorLog";
                _logRootFilename = "HFocalCalculator";
            }
        }

        /// <summary>
        /// CallerMemberName fills methodName with the calling member's name, which is stored in the
        /// report. Returns the written path, or null when the flag is off or writing fails.
        /// </summary>
        public string SaveSetupIfRequested(PaSetup setup, PaFormation formation, RayInformation rayInfo, [CallerMemberName] string methodName = null)
        {
            if (DebugOptions.PaCalcSerializeSetup == false)
            {
                return null;
            }

            return SerializeSetupReport(setup, formation, rayInfo, null, methodName);
        }

        /// <summary>
        /// Works like SaveSetupIfRequested but is gated by PaCalcLogError and carries ex, which
        /// sends the report to the _CrashReport.xml name.
        /// </summary>
        public string SaveCrashReportIfRequested(PaSetup setup, PaFormation formation, RayInformation rayInfo, Exception ex, [CallerMemberName] string methodName = null)
        {
            if (DebugOptions.PaCalcLogError == false)
            {
                return null;
            }

            return SerializeSetupReport(setup, formation, rayInfo, ex, methodName);
        }

        public string SaveLawsIfRequested(List<LawInformation> laws)
        {
            if (DebugOptions.PaCalcSerializeLaws == false)
            {
                return null;
            }

            // A failure is logged and turned into a null result, so it does not propagate to the
            // calculation that asked for the dump.
            try
            {
                var filename = LawsFileName();
                Write(filename, laws);
                return filename;
            }
            catch (Exception ex)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex.StackTrace);
                return null;
            }
        }

        public void IncrementFileNumber()
        {
            // With all three flags off no file is ever written, so the method skips both the
            // folder clean-up and the counter change.
            if (DebugOptions.PaCalcSerializeSetup == false
                && DebugOptions.PaCalcSerializeLaws == false
                && DebugOptions.PaCalcLogError == false)
            {
                return;
            }

            // Only the first effective call clears the folder: while _logFileNumber is still 0,
            // old .xml files are deleted, and numbering then starts at 1.
            if (IsFirstSerialization())
            {
                CleanUpLogDirectory();
            }

            _logFileNumber++;
        }

        public int CurrentFileNumber()
        {
            return _logFileNumber;
        }

        private string SerializeSetupReport(PaSetup setup, PaFormation formation, RayInformation rayInfo, Exception ex, string methodName)
        {
            try
            {
                var setupReport = new PaCalculatorSetupReport(methodName, ex)
                {
                    Setup = setup,
                    Formation = formation,
                    RayInfo = rayInfo
                };

                // Only the presence of an exception decides between the crash-report and
                // setup-report names, and both names use the current number.
                var filename = (ex != null)
                    ? CrashReportFileName()
                    : SetupReportFileName();
                Write(filename, setupReport);
                return filename;
            }
            catch (Exception ex2)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex2.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex2.StackTrace);
                return null;
            }
        }

        private bool IsFirstSerialization()
        {
            return _logFileNumber == 0;
        }

        /// <summary>
        /// StreamWriter(path) replaces any existing file at path. The serializer is built for the
        /// static type T, so a List&lt;LawInformation&gt; and a PaCalculatorSetupReport are
        /// serialized with their own XML shapes.
        /// </summary>
        private static void Write<T>(string path, T settings)
        {
            using (var writer = new StreamWriter(path))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                xmlSerializer.Serialize(writer, settings);
            }
        }

        private void CleanUpLogDirectory()
        {
            // Only *.xml files are deleted, and other files and subfolders stay.
            // Directory.CreateDirectory does nothing when the folder already exists.
            if (LogDirectoryExists())
            {
                EraseAllFilesInLogDirectory();
            }

            CreateLogDirectory();
        }

        private void CreateLogDirectory()
        {
            Directory.CreateDirectory(GetLogDirectory());
        }

        private bool LogDirectoryExists()
        {
            return Directory.Exists(GetLogDirectory());
        }

        private string GetLogDirectory()
        {
            // The path is built from Environment.CurrentDirectory on every call, so if the working
            // directory changes between saves, the files land in a different folder.
            return System.IO.Path.Combine(Environment.CurrentDirectory, _logSubDirectory);
        }

        private string SetupReportFileName()
        {
            return System.IO.Path.Combine(GetLogDirectory(), $"{_logRootFilename}{_logFileNumber}_setup.xml");
        }

        private string CrashReportFileName()
        {
            return System.IO.Path.Combine(GetLogDirectory(), $"{_logRootFilename}{_logFileNumber}_CrashReport.xml");
        }

        private string LawsFileName()
        {
            return System.IO.Path.Combine(GetLogDirectory(), $"{_logRootFilename}{_logFileNumber}_laws.xml");
        }

        private void EraseAllFilesInLogDirectory()
        {
            var logDirectory = new DirectoryInfo(GetLogDirectory());
            foreach (var file in logDirectory.EnumerateFiles("*.xml"))
            {
                file.Delete();
            }
        }
    }
}
