/*
 * XML-serialized settings for one assembly's diagnostics, stored in a ".diag" file. The defaults
 * turn everything off and point the log4net config, the resource-monitor executable and its CSV
 * output at files in the running directory. LoadOrDefault falls back to defaults when the file is
 * missing or unreadable, and Adjust normalizes whatever was read.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Minoza.Foundation;

namespace Minoza.DiagnosticFoundation
{
    [XmlRoot]
    public class DiagnosticSettings
    {
        public const string FileExtension = ".diag";

        public bool Diagnostic { get; set; }

        public bool XmlOutput { get; set; }

        public bool LoggerOutput { get; set; }

        public string Log4NetConfigurationFilePath { get; set; }

        public bool PerformanceMonitor { get; set; }

        public string ResourceMonitorExePath { get; set; }

        public string ResourceMonitorOutputPath { get; set; }

        public DiagnosticSettings()
        {
            Diagnostic = false;
            LoggerOutput = false;
            Log4NetConfigurationFilePath = DirectoryHelper.GetRunningDirectory() + "/log4netconfig.log4net";
            XmlOutput = false;
            PerformanceMonitor = false;
            ResourceMonitorExePath = DirectoryHelper.GetRunningDirectory() + "/ResourcesMonitor.exe";
            ResourceMonitorOutputPath = DirectoryHelper.GetRunningDirectory() + "/ResourcesMonitorOutput.csv";
        }

        public static DiagnosticSettings LoadOrDefault(string file)
        {
            // Any read or deserialization exception is swallowed and yields defaults, so a corrupt
            // file acts like a missing one.
            if (!File.Exists(file))
                return Default;
            try
            {
                using (var reader = new StreamReader(file))
                {
                    var serializer = new XmlSerializer(typeof(DiagnosticSettings));
                    return Adjust((DiagnosticSettings)serializer.Deserialize(reader));
                }
            }
            catch (Exception)
            {
                return Default;
            }
        }

        public static void Save(string file, DiagnosticSettings settings)
        {
            if (File.Exists(file))
                File.Delete(file);

            using (var writer = new StreamWriter(file))
            {
                var serializer = new XmlSerializer(typeof(DiagnosticSettings));
                serializer.Serialize(writer, settings);
            }
        }

        /// <summary>
        /// Each access returns a new instance, so callers can change it without affecting others.
        /// </summary>
        public static DiagnosticSettings Default => new DiagnosticSettings();

        private static DiagnosticSettings Adjust(DiagnosticSettings settings)
        {
            // With diagnostics off, every other value from the file is discarded, including its
            // paths. Otherwise a copy is returned in which the performance monitor is forced off
            // unless logger or XML output is on. For example, Diagnostic=true, LoggerOutput=false,
            // XmlOutput=false, PerformanceMonitor=true loads as PerformanceMonitor=false.
            if (!settings.Diagnostic)
                return Default;

            var clonedSettings = settings.MemberwiseClone() as DiagnosticSettings;
            if (!(settings.LoggerOutput || settings.XmlOutput))
                clonedSettings.PerformanceMonitor = false;
            return clonedSettings;
        }
    }
}
