using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DataFileConverter.Tests
{
    public class ProgramTests
    {
        // Runs DataFileConverter.exe (copied beside the tests by the project reference) with stdin closed.
        private static string Run(string arg)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFileConverter.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "\"" + arg + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(30000));
                return output;
            }
        }

        [Fact]
        public void Convert_WithoutDataFileReaders_ReportsItAndWritesNoOvd()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "scan.odat");
                File.WriteAllBytes(source, new byte[16]);

                string output = Run(source);

                Assert.Contains("Data file format conversion in progress...", output);
                Assert.Contains("data-file readers are not in the build yet", output);
                Assert.Contains("Conversion completed.", output);
                Assert.False(File.Exists(Path.ChangeExtension(source, ".ovd")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
