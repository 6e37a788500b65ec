/*
 * Runs the converter executable end to end. Each test records a small .nde or .odat data file in
 * its own temporary folder, starts the program on it and collects its console output. The test
 * then opens the .ovd file written beside the source and compares its samples and setups with what
 * was recorded. Record fills each position with different data and returns what it wrote, while
 * Run returns everything the process printed. The error test checks the printed messages and that
 * no .ovd file appears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Minoza.DataAbstraction.RawCycleFile;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.RawCycleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Xunit;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace DataFileConverter.Tests
{
    public class ProgramTests : IDisposable
    {
        private const int PositionCount = 3;
        /// <summary>
        /// One group of 4 A-scans of 16 points each, with one C-scan per A-scan, is shared by every
        /// recording unless a test passes its own groups.
        /// </summary>
        private static readonly IReadOnlyList<Group> Groups = new[] { new Group { AscanCount = 4, AscanPointCount = 16, CscanCountPerAscan = 1 } };
        private static readonly byte[] BusinessSetup = Encoding.UTF8.GetBytes("{\"Business\":1}");
        private static readonly byte[] ModelSetup = Encoding.UTF8.GetBytes("{\"Model\":2}");
        /// <summary>
        /// Both setups are written with this version, and the .ovd file must give it back
        /// unchanged.
        /// </summary>
        private static readonly Version SetupVersion = new Version(1, 2, VersionQualifier.Release, 3);

        /// <summary>
        /// A fresh GUID per test instance keeps runs apart: xUnit creates a new instance for each
        /// test, and Dispose removes the folder with all its contents.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "DataFileConverter.Tests", Guid.NewGuid().ToString("N"));

        public ProgramTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        // Runs DataFileConverter.exe (copied beside the tests by the project reference) with stdin closed.
        private static string Run(string arg)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location), "DataFileConverter.exe");
            // Under the Mono runtime the executable is started through mono with its path as the
            // first argument; otherwise it runs directly.
            bool mono = Type.GetType("Mono.Runtime") != null;
            // The argument is quoted so that a path with spaces stays a single argument.
            var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "\"" + arg + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(info))
            {
                // Closing stdin at once means any read from the console ends instead of waiting
                // for input.
                p.StandardInput.Close();
                // Output is read to the end before waiting, so a full output pipe cannot block the
                // process, and one minute is the limit.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                return output;
            }
        }

        private static short[] Samples(IRawCycleData cycle)
        {
            // TotalCount sizes the array to hold every 16-bit sample of the cycle.
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        // Records one group at PositionCount positions with both setups; returns each position's samples.
        private static List<short[]> Record(string path, IReadOnlyList<Group> groups = null)
        {
            groups = groups ?? Groups;
            // One raw cycle built for the groups is refilled and written for every position.
            var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
            IRawCycleFile file;
            if (Path.GetExtension(path) == ".nde")
            {
                var nde = NdeFileFactory.Create(true);
                nde.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(PositionCount), NdeVersion.Current);
                nde.Initialize(cycle, groups, group => null);
                file = nde;
            }
            else
            {
                var odat = new OdatFile();
                // The .odat data section is sized in advance for PositionCount positions of these
                // groups.
                odat.DataSectionRequestedSizeInBytes = X3FileDiskSpace.DataSectionSizeInBytesFor(PositionCount, groups, false);
                odat.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(PositionCount));
                odat.Initialize(cycle, groups, null);
                file = odat;
            }
            var written = new List<short[]>();
            for (int i = 0; i < PositionCount; i++)
            {
                // Filling with i + 1 makes each position's samples differ, and they are copied out
                // before the next fill overwrites the cycle.
                RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                written.Add(Samples(cycle));
                file.WriteAt(new Position(i), cycle);
            }
            file.WriteBusinessSetup(BusinessSetup, SetupVersion);
            file.WriteModelSetup(ModelSetup, SetupVersion);
            file.SaveAndClose();
            return written;
        }

        [Theory]
        [InlineData("scan.nde")]
        [InlineData("scan.odat")]
        public void Main_ConvertsADataFileToAnOvdBesideIt(string name)
        {
            string source = Path.Combine(_folder, name);
            var written = Record(source);

            string output = Run(source);

            Assert.Contains("Data file format conversion in progress...", output);
            Assert.Contains("Conversion completed.", output);
            var ovd = new OvdFile();
            Assert.True(ovd.Open(Path.ChangeExtension(source, ".ovd"), RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            for (int i = 0; i < PositionCount; i++)
            {
                Assert.Equal(PositionStatus.PositionInUse, ovd.ReadAt(new Position(i), out var cycle));
                Assert.Equal(written[i], Samples(cycle));
            }
            // Position 3, one past the last position written, must not be in use.
            Assert.NotEqual(PositionStatus.PositionInUse, ovd.ReadAt(new Position(PositionCount), out _));
            // Each read fills the version it is given by ref, so the version is reset here and the
            // second check cannot pass on the first read's value.
            var version = new Version();
            Assert.Equal(BusinessSetup, ovd.ReadBusinessSetup(ref version));
            Assert.Equal(SetupVersion, version);
            version = new Version();
            Assert.Equal(ModelSetup, ovd.ReadModelSetup(ref version));
            Assert.Equal(SetupVersion, version);
            ovd.Dispose();
        }

        [Fact]
        public void Main_MissingFileOrOneOfManyAScanLengths_PrintsTheErrorAndWritesNoOvd()
        {
            string source = Path.Combine(_folder, "missing.nde");

            string output = Run(source);

            // The program reports the failure on standard output and still prints its closing
            // line.
            Assert.Contains("Could not find file", output);
            Assert.Contains("Conversion completed.", output);
            Assert.False(File.Exists(Path.ChangeExtension(source, ".ovd")));

            // An .ovd holds one A-scan length: a phased-array group of 5 × 806 samples beside a
            // conventional one of 1017, or a TFM group with no A-scan, is refused as well.
            foreach (var (name, groups, message) in new[] {
                ("two.odat", new[] { new Group { AscanCount = 5, AscanPointCount = 806, CscanCountPerAscan = 1 }, new Group { AscanCount = 1, AscanPointCount = 1017, CscanCountPerAscan = 1 } }, "A-scans of 806, 1017 samples"),
                ("tfm.odat", new[] { new Group { TfmColumnCount = 4, TfmPointCountPerColumn = 16 } }, "no A-scan") })
            {
                source = Path.Combine(_folder, name);
                Record(source, groups);
                Assert.Contains("An .ovd file holds A-scans of one length; the source has " + message, Run(source));
                Assert.False(File.Exists(Path.ChangeExtension(source, ".ovd")));
            }
        }
    }
}
