/*
 * Exercises the raw cycle file formats from end to end: NDE (HDF5), ODAT and OVD files are written
 * cycle by cycle, read back and compared sample for sample with what was written. Record and its
 * NDE and ODAT wrappers follow one fixed order: Create, a format-specific Initialize, WriteAt for
 * each position, WriteBusinessSetup, then SaveAndClose. AssertReadsBack then checks every listed
 * position and the setup bytes. Other tests cover historical ring placement, raster positions
 * before index zero, disk-space sizing, cycle replay through RawCycleFileDataSource, and
 * non-public HDF5 and cache types reached by reflection. Each instance owns a unique temporary
 * folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Minoza.DataAbstraction.RawCycleFile;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.RawCycleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Xunit;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.Tests
{
    public class RawCycleFileTests : IDisposable
    {
        /// <summary>
        /// Every positional file here is created with room for exactly this many cycles.
        /// </summary>
        private const int CycleCount = 10;
        /// <summary>
        /// One group of 64 A-scans of 512 points with 3 C-scans per A-scan, so one cycle holds 64 *
        /// 512 = 32768 samples and 64 * 3 = 192 C-scans.
        /// </summary>
        private static readonly IReadOnlyList<Group> Groups = new[] { new Group { AscanCount = 64, AscanPointCount = 512, CscanCountPerAscan = 3 } };
        /// <summary>
        /// Opaque bytes: the tests only check that they come back byte for byte, together with
        /// SetupVersion.
        /// </summary>
        private static readonly byte[] Setup = Encoding.UTF8.GetBytes("{\"BusinessSetup\":42}");
        private static readonly Version SetupVersion = new Version(1, 2, VersionQualifier.Release, 3);

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "Minoza.Tests", Guid.NewGuid().ToString("N"));

        public RawCycleFileTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string PathOf(string name) => Path.Combine(_folder, name);

        /// <summary>
        /// Copies all 16-bit A-scan amplitudes of a cycle into a new flat array so cycles can be
        /// compared by value; a copy is needed because the builder's cycle is refilled in place.
        /// </summary>
        private static short[] Samples(IRawCycleData cycle)
        {
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        /// <summary>
        /// Writes CycleCount cycles, refilling one builder-made cycle as an acquisition does, plus a
        /// business setup; returns the samples written at each position.
        /// </summary>
        private static List<short[]> Record(IRawCycleFile file, string path, Action<IRawCycleData> initialize)
        {
            // One cycle object is reused, so each fill overwrites it; its samples are copied into
            // written before the next fill.
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
            var written = new List<short[]>();
            // Create sets up a one-dimensional grid of CycleCount cells, and the format's
            // Initialize must describe the groups after Create and before the first write.
            file.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(CycleCount), NdeVersion.Current);
            initialize(cycle);
            for (int i = 0; i < CycleCount; i++)
            {
                // The seed i + 1 differs for each cycle, so each position holds distinct samples;
                // the replay test's Distinct count depends on this.
                RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                written.Add(Samples(cycle));
                Assert.Equal(PositionStatus.PositionInUse, file.WriteAt(new Position(i), cycle));
            }
            file.WriteBusinessSetup(Setup, SetupVersion);
            file.SaveAndClose();
            return written;
        }

        private static List<short[]> RecordNde(string path)
        {
            var nde = NdeFileFactory.Create(true);
            // NDE gets the group list and a per-group function that returns null for every group;
            // ODAT gets null in that place.
            return Record(nde, path, cycle => nde.Initialize(cycle, Groups, group => null));
        }

        private static List<short[]> RecordOdat(string path)
        {
            var odat = new OdatFile();
            return Record(odat, path, cycle => odat.Initialize(cycle, Groups, null));
        }

        private static void AssertReadsBack(IRawCycleFile file, List<short[]> written)
        {
            var positions = file.GetAllPositions();
            Assert.Equal(CycleCount, positions.Count);
            foreach (var position in positions)
            {
                Assert.Equal(PositionStatus.PositionInUse, file.ReadAt(position, out var cycle));
                // Index[0] of a one-dimensional position is the cycle number, which is the key
                // into written.
                Assert.Equal(written[(int)position.Index[0]], Samples(cycle));
            }
            // ReadBusinessSetup fills version through ref, so starting from a default value shows
            // that the compared version comes from the file.
            var version = new Version();
            Assert.Equal(Setup, file.ReadBusinessSetup(ref version));
            Assert.Equal(SetupVersion, version);
        }

        [Fact]
        public void NdeFile_RecordsAndReadsBackCyclesAndSetup_AsHdf5()
        {
            string path = PathOf("record.nde");
            var written = RecordNde(path);

            var nde = NdeFileFactory.Create(true);
            Assert.True(nde.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            AssertReadsBack(nde, written);
            nde.Dispose();

            // Requires the h5dump tool on the PATH. The -H option prints only the header, which is
            // enough to confirm the file is valid HDF5 and holds an Amplitude dataset.
            using (var h5dump = Process.Start(new ProcessStartInfo("h5dump", $"-H \"{path}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string header = h5dump.StandardOutput.ReadToEnd();
                h5dump.WaitForExit();
                Assert.Equal(0, h5dump.ExitCode);
                Assert.Contains("DATASET \"Amplitude\"", header);
            }
        }

        [Fact]
        public unsafe void NdeFile_OpenedForWriting_KeepsTheCScansOfAnOlder2DDatasetInTheirCells()
        {
            string path = PathOf("cscan2d.nde");
            RecordNde(path);
            // An older file stores C-scans 2-D, scan by (cells x gates), here for 32 of the 64 cells.
            var old = new RawCScan[CycleCount * 32 * 3];
            for (int i = 0; i < old.Length; i++)
                old[i].Peak = i + 1;
            // UnifiedFileAccess is non-public, so its static methods are looked up by name through
            // reflection, and the older layout is written straight into the freshly recorded file.
            var ufa = typeof(NdeFileFactory).Assembly.GetType("Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5.UnifiedFileAccess");
            Func<string, MethodInfo> method = name => ufa.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);
            var h5 = new object[] { method("Open").Invoke(null, new object[] { Encoding.UTF8.GetBytes(path), false }) };
            // dims is 10 scans by 96 values (32 cells times 3 gates), and the whole array is
            // written from offset 0, 0.
            long[] dims = { CycleCount, 32 * 3 }, offset = { 0, 0 };
            // fixed pins the arrays so their addresses stay valid while the native calls read
            // them.
            fixed (long* pDims = dims) fixed (long* pOffset = offset) fixed (RawCScan* pOld = old)
            {
                // Passing Type.Missing makes the reflected call use the defaults of the method's
                // optional parameters.
                method("CreateApplicationDataset").Invoke(null, new object[] { h5[0], "MXU/RawCScan", "RawCScan", (long)sizeof(RawCScan), 2L, (IntPtr)pDims, Type.Missing, Type.Missing, Type.Missing });
                Assert.True((bool)method("WriteApplicationDataset").Invoke(null, new object[] { h5[0], "MXU/RawCScan", (IntPtr)pOffset, (IntPtr)pDims, (IntPtr)pOld }));
            }
            // The h5 array is reused as the argument list, which passes the handle that Open
            // returned.
            method("Close").Invoke(null, h5);

            var nde = NdeFileFactory.Create(true);
            Assert.True(nde.Open(path, RawCycleStreamMode.ReadWrite, FileMode.Open, false));
            var cscans = new RawCScan[64 * 3];
            for (int scan = 0; scan < CycleCount; scan++)
            {
                Assert.Equal(PositionStatus.PositionInUse, nde.ReadAt(new Position(scan), out var cycle));
                cycle.CscanData.CopyTo(cscans);
                // Cells 0 to 31 keep the old values in order: for scan 2, value i is 2 * 96 + i +
                // 1, so the first is 193. Cells 32 to 63, which the old dataset never had, read as
                // 0.
                var expected = Enumerable.Range(0, 64 * 3).Select(i => i < 32 * 3 ? scan * 32 * 3 + i + 1 : 0);
                Assert.Equal(expected, cscans.Select(c => c.Peak));
            }
            nde.Dispose();
        }

        [Fact]
        public void NdeFile_StoresTheCountsOfAGroupListMixingPhasedArrayAndTfmGroups()
        {
            string path = PathOf("mixed.nde");
            // Group 0 has A-scans and C-scans; group 1 is a TFM group of 2 columns of 8 points.
            var groups = new[] { new Group { AscanCount = 4, AscanPointCount = 16, CscanCountPerAscan = 3 }, new Group { TfmColumnCount = 2, TfmPointCountPerColumn = 8 } };
            var nde = NdeFileFactory.Create(true);
            nde.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(CycleCount), NdeVersion.Current);
            // No cycle is written, because Initialize alone stores the per-group counts that the
            // dump checks.
            nde.Initialize(new RawCycleDataBuilder(groups).CreateRawCycle(0), groups, group => null);
            nde.SaveAndClose();

            // Group 1 stores its column count at byte 4; group 0 has none.
            using (var h5dump = Process.Start(new ProcessStartInfo("h5dump", $"-d MXU/GroupColumnCount \"{path}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string dump = h5dump.StandardOutput.ReadToEnd();
                h5dump.WaitForExit();
                Assert.Equal(0, h5dump.ExitCode);
                Assert.Contains("0x00, 0x00, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00", dump);
            }
        }

        [Fact]
        public void OdatFile_RecordsAndReadsBackCyclesAndSetup()
        {
            string path = PathOf("record.odat");
            var written = RecordOdat(path);

            var odat = new OdatFile();
            Assert.True(odat.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            AssertReadsBack(odat, written);
            odat.Dispose();
        }

        [Fact]
        public void OvdFile_WritesTheCyclesOfAFileAndReadsThemBack()
        {
            string source = PathOf("source.odat");
            var written = RecordOdat(source);
            string path = PathOf("copy.ovd");

            var odat = new OdatFile();
            odat.Open(source, RawCycleStreamMode.ReadOnly, FileMode.Open, false);
            var ovd = new OvdFile();
            ovd.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(CycleCount));
            // Each ODAT cycle is copied to the same index in the OVD file, so written[i] is
            // expected back at position i.
            foreach (var position in odat.GetAllPositions())
            {
                odat.ReadAt(position, out var cycle);
                ovd.WriteAt(new Position(position.Index[0]), cycle);
            }
            ovd.SaveAndClose();
            odat.Dispose();

            var back = new OvdFile();
            Assert.True(back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            for (int i = 0; i < CycleCount; i++)
            {
                back.ReadAt(new Position(i), out var cycle);
                Assert.Equal(written[i], Samples(cycle));
            }
            back.Dispose();
        }

        [Fact]
        public void OvdFile_KeepsTheAScanMetadataOfEachCycle()
        {
            string path = PathOf("metadata.ovd");
            // The cycle is refilled on each iteration, so its A-scan metadata is copied out before
            // each write.
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
            var written = new List<RawAScan[]>();
            var ovd = new OvdFile();
            ovd.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(CycleCount));
            for (int i = 0; i < CycleCount; i++)
            {
                RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                var metadata = new RawAScan[cycle.AscanData.TotalCount];
                cycle.AscanData.CopyTo(metadata);
                written.Add(metadata);
                ovd.WriteAt(new Position(i), cycle);
            }
            ovd.SaveAndClose();

            var back = new OvdFile();
            Assert.True(back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            for (int i = 0; i < CycleCount; i++)
            {
                back.ReadAt(new Position(i), out var read);
                var metadata = new RawAScan[read.AscanData.TotalCount];
                read.AscanData.CopyTo(metadata);
                // Whole RawAScan records are compared, so every metadata field of every A-scan
                // must round-trip, not only the samples.
                Assert.Equal(written[i], metadata);
            }
            back.Dispose();
        }

        [Fact]
        public void OdatFile_OverwritesTheCscansOfACycleWhoseAscansAreNotFull()
        {
            // The first A-scan holds no sample and the last one half of its capacity.
            var descriptor = new RawCycleDataBuilder(Groups).GetDescriptor();
            // Each A-scan is its own memory zone. Element 0 of a zone is its RawAScan descriptor,
            // which is copied out, changed and stored back.
            var ascans = descriptor.AscanDescriptors.DiscreteMemoryZones;
            foreach (int i in new[] { 0, ascans.Count - 1 })
            {
                var ascan = ascans[i][0];
                // For example, a capacity of 512 gives the last A-scan 256 samples.
                ascan.SampleQuantity = i == 0 ? 0u : ascan.SampleCapacity / 2;
                ascans[i][0] = ascan;
            }
            // Both cycles share the edited descriptor, so they have the same partly filled layout
            // but different contents from seeds 1 and 2.
            var cycle = new RawCycleDataImpl(descriptor);
            var cscans = new RawCycleDataImpl(descriptor);
            RawCycleDataBuilder.FillRawCycleData(cycle, 1);
            RawCycleDataBuilder.FillRawCycleData(cscans, 2);
            string path = PathOf("cscans.odat");
            var odat = new OdatFile();
            odat.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(1));
            Assert.Equal(PositionStatus.PositionInUse, odat.WriteAt(new Position(0), cycle));
            // Replaces only the C-scans at position 0. The readback checks that the A-scans stay
            // those of cycle while the C-scans become those of cscans.
            Assert.Equal(PositionStatus.PositionInUse, odat.OverwriteRawCscanAt(new Position(0), cscans));
            odat.SaveAndClose();

            var back = new OdatFile();
            back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false);
            Assert.Equal(PositionStatus.PositionInUse, back.ReadAt(new Position(0), out var read));
            // Zones are flattened element by element, so the comparison covers every A-scan,
            // including the empty one and the half-full one.
            Assert.Equal(cycle.AscanAmplitude16.DiscreteMemoryZones.SelectMany(z => Enumerable.Range(0, z.Count).Select(k => z[k])),
                read.AscanAmplitude16.DiscreteMemoryZones.SelectMany(z => Enumerable.Range(0, z.Count).Select(k => z[k])));
            Assert.Equal(cscans.CscanData.DiscreteMemoryZones.Select(z => z[0]), read.CscanData.DiscreteMemoryZones.Select(z => z[0]));
            back.Dispose();
        }

        [Fact]
        public void OdatFile_HistoricalRingKeepsTheNewestCyclesOldestFirst()
        {
            string path = PathOf("ring.odat");
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
            var odat = new OdatFile();
            // Room for three cycles: the ring wraps on the fourth.
            odat.DataSectionRequestedSizeInBytes = X3FileDiskSpace.DataSectionSizeInBytesFor(3, Groups, false);
            odat.Create(path, FileMode.Create, RawCycleDataPlacementType.Historical, new Size(3));
            var written = new List<short[]>();
            for (int i = 0; i < 5; i++)
            {
                RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                written.Add(Samples(cycle));
                Assert.True(odat.WriteNext(cycle));
            }
            odat.SaveAndClose();

            var back = new OdatFile();
            back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false);
            Assert.Equal(3, back.GetAllPositions().Count);
            for (int i = 0; i < 3; i++)
            {
                back.ReadAt(new Position(i), out var read);
                // Of five writes only the last three remain: position 0 holds written[2], followed
                // by written[3] and written[4].
                Assert.Equal(written[i + 2], Samples(read));
            }
            back.Dispose();
        }

        [Theory]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(7)]
        [InlineData(8)]
        public void HistoricalRings_NdeAndOdat_ReadTheNewestCyclesOldestFirst(int writes)
        {
            foreach (bool useNde in new[] { false, true })
            {
                string path = PathOf(useNde ? "ring.nde" : "ring.odat");
                var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
                var nde = NdeFileFactory.Create(true);
                // Both formats get Size(4); ODAT also gets a data section sized for 4 cycles.
                IRawCycleFile file = useNde ? nde : new OdatFile { DataSectionRequestedSizeInBytes = X3FileDiskSpace.DataSectionSizeInBytesFor(4, Groups, false) };
                file.Create(path, FileMode.Create, RawCycleDataPlacementType.Historical, new Size(4), NdeVersion.Current);
                if (useNde)
                    nde.Initialize(cycle, Groups, group => null);
                var written = new List<short[]>();
                for (int i = 0; i < writes; i++)
                {
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                    written.Add(Samples(cycle));
                    Assert.True(file.WriteNext(cycle));
                }
                file.SaveAndClose();

                var ndeBack = NdeFileFactory.Create(true);
                var odatBack = new OdatFile();
                IRawCycleFile back = useNde ? ndeBack : (IRawCycleFile)odatBack;
                back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false);
                // The expected cycles are the newest min(writes, 4). For 7 writes, Skip(3) keeps
                // writes 4 to 7 with the oldest at position 0; for 3 writes nothing is skipped.
                var expected = written.Skip(Math.Max(0, writes - 4)).ToList();
                Assert.Equal(expected.Count, back.GetAllPositions().Count);
                for (int i = 0; i < expected.Count; i++)
                {
                    back.ReadAt(new Position(i), out var read);
                    Assert.Equal(expected[i], Samples(read));
                }
                ndeBack.Dispose();
                odatBack.Dispose();
            }
        }

        /// <summary>
        /// Records the first sample of every pushed cycle. AfterPush runs after each push, so a
        /// test can act in the middle of a replay.
        /// </summary>
        private sealed class Destination : IRawCycleDataSourceCallBack
        {
            public readonly List<short> FirstSamples = new List<short>();
            public Action AfterPush;

            public void Push(PushParameter parameters, IRawCycleData rawCycle)
            {
                // Each recorded cycle was filled with its own seed, so its first sample tells
                // cycles apart.
                FirstSamples.Add(Samples(rawCycle)[0]);
                AfterPush?.Invoke();
            }
        }

        /// <summary>
        /// Records every reported progress value in order.
        /// </summary>
        private sealed class Progress : IProgress<float>
        {
            public readonly List<float> Values = new List<float>();

            public void Report(float value) => Values.Add(value);
        }

        [Fact]
        public async Task FilePlayer_ReplaysEveryCycleWithProgress_AndStopsWhenCancelled()
        {
            string path = PathOf("replay.odat");
            RecordOdat(path);
            var odat = new OdatFile();
            odat.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false);

            var source = new RawCycleFileDataSource(odat);
            var destination = new Destination();
            source.SetCallBack(destination);
            source.Start();
            var progress = new Progress();
            // PlayAllAsync returns the number of cycles pushed; a full replay pushes all 10, and
            // the last progress it reports is 1.
            Assert.Equal(CycleCount, await source.FilePlayer.PlayAllAsync(progress, CancellationToken.None));
            Assert.Equal(CycleCount, destination.FirstSamples.Distinct().Count());
            Assert.Equal(1f, progress.Values.Last());

            var cancel = new CancellationTokenSource();
            destination.FirstSamples.Clear();
            // Cancelling inside the third push stops the replay after exactly three cycles, and
            // the return value counts only those; a null progress is accepted.
            destination.AfterPush = () => { if (destination.FirstSamples.Count == 3) cancel.Cancel(); };
            Assert.Equal(3, await source.FilePlayer.PlayAllAsync(null, cancel.Token));
            Assert.Equal(3, destination.FirstSamples.Count);
            odat.Dispose();
        }

        /// <summary>
        /// Writes one cycle of two groups with different point counts at index cell -2 of a 2 x 8
        /// raster, so beams 2 and 3 of each group land on index cells 0 and 1.
        /// </summary>
        private static NdeFile WriteRasterCycleBeforeIndexZero(string path, out short[] written)
        {
            var groups = new[] { new Group { AscanCount = 4, AscanPointCount = 8, CscanCountPerAscan = 1 }, new Group { AscanCount = 4, AscanPointCount = 16, CscanCountPerAscan = 1 } };
            var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
            var nde = NdeFileFactory.Create(true);
            nde.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional, new Size(2, 8), NdeVersion.Current);
            nde.Initialize(cycle, groups, group => null);
            RawCycleDataBuilder.FillRawCycleData(cycle, 1);
            written = Samples(cycle);
            // Beams 0 and 1 of each group map to index cells -2 and -1, which lie outside the
            // raster.
            Assert.Equal(PositionStatus.PositionInUse, nde.WriteAt(new Position(0, -2, PositionUnitType.PositionIndex), cycle));
            return nde;
        }

        [Fact]
        public void NdeFile_RasterCycleStartingBeforeIndexZero_KeepsEachGroupsSamples()
        {
            string path = PathOf("raster.nde");
            WriteRasterCycleBeforeIndexZero(path, out var written).SaveAndClose();

            var back = NdeFileFactory.Create(true);
            Assert.True(back.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            Assert.Equal(PositionStatus.PositionInUse, back.ReadAt(new Position(0, 0, PositionUnitType.PositionIndex), out var read));
            var samples = Samples(read);
            // Group 0 has 8 points per beam, so its beams 2 and 3 are written[16..31] and must
            // open the read cycle's samples.
            Assert.Equal(written.Skip(2 * 8).Take(2 * 8), samples.Take(2 * 8));
            // Group 1 starts after group 0's 4 * 8 = 32 samples. Its beams 2 and 3, of 16 points
            // each, are written[64..95] and must land at samples[32..63].
            Assert.Equal(written.Skip(4 * 8 + 2 * 16).Take(2 * 16), samples.Skip(4 * 8).Take(2 * 16));
            back.Dispose();
        }

        [Fact]
        public void NdeFile_RasterCycleStartingBeforeIndexZero_IsListedAtIndexCellZeroOnly()
        {
            var nde = WriteRasterCycleBeforeIndexZero(PathOf("raster.nde"), out _);
            // Only one position is listed, even though the cycle's beams reach index cells 0 and
            // 1.
            Assert.Equal(new[] { new Position(0, 0, PositionUnitType.PositionIndex) }, nde.GetAllPositions());
            nde.Dispose();
        }

        [Fact]
        public void X3FileDiskSpace_SizeForCyclesAndCyclesForSize_Agree()
        {
            foreach (bool useNde in new[] { false, true })
            {
                // The data section for 1000 cycles must be larger than the bare amplitudes, 1000 *
                // 64 * 512 * 2 = 65,536,000 bytes. Converting back with the other sections added
                // must give 1000 again.
                long dataSize = X3FileDiskSpace.DataSectionSizeInBytesFor(1000, Groups, useNde);
                long otherSections = useNde ? X3FileDiskSpace.SizeInBytesForOtherSectionsNde : X3FileDiskSpace.SizeInBytesForOtherSectionsOdat;
                Assert.True(dataSize > 1000L * 64 * 512 * sizeof(short));
                Assert.Equal(1000, X3FileDiskSpace.RawCycleCountForTotalFileSizeInBytes(dataSize + otherSections, Groups, useNde));
            }
        }

        [Fact]
        public void NdeCache_KeepsOneColumnPerSegmentWhenAColumnExceedsTheSegmentLimit()
        {
            // A column of 10 x 4 shorts is 80 bytes, more than the 50 one segment may hold.
            var type = typeof(NdeFileFactory).Assembly.GetType("Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Cache`1").MakeGenericType(typeof(short));
            // The cache's constructor is non-public. It runs on another task with a 5-second
            // limit, so a construction that never returns fails the test instead of hanging it.
            var build = Task.Run(() => Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { 3L, 10L, 4L, 50 }, null));
            Assert.True(build.Wait(TimeSpan.FromSeconds(5)));
            var written = Enumerable.Range(0, 40).Select(i => (short)i).ToArray();
            var read = new short[40];
            // All 40 values are written and read back with the same arguments, and the round trip
            // must hold even though one column exceeds a segment's limit.
            type.GetMethod("Write").Invoke(build.Result, new object[] { 2L, 0L, written, 10L, 0L });
            type.GetMethod("Read").Invoke(build.Result, new object[] { 2L, 0L, read, 10L, 0L });
            Assert.Equal(written, read);
        }

        /// <summary>
        /// Reports 2^40 bytes free, so available space never limits the computed sizes.
        /// </summary>
        private sealed class Disk : X3FileDiskSpace.IHardDiskSpaceReporter
        {
            public long GetAvailableSpaceOnDisk(string filePathName) => 1L << 40;
        }

        [Fact]
        public void X3FileDiskSpace_SizesATwoDimensionalOdatPatchForEveryCycleOfALine()
        {
            var space = new X3FileDiskSpace(new Disk());
            new X3FileDiskSpace(new Disk(), useNde: true);
            // 100 channels with 64 A-scans per cycle need 2 cycles per line, so 10 lines need 20.
            space.Compute(new OdatFile(), Groups, new Size(10, 100));
            Assert.Null(space.AdjustedPatchSize);
            // The data section must match what DataSectionSizeInBytesFor gives for those 20 cycles
            // with ODAT sizing.
            Assert.Equal(X3FileDiskSpace.DataSectionSizeInBytesFor(20, Groups, false), space.DataSectionSizeInBytes);
        }

        [Fact]
        public void Files_RefuseAMissingFileAndOneThatIsNotADataFile()
        {
            string missing = PathOf("missing.nde");
            string text = PathOf("notes.nde");
            File.WriteAllText(text, "not a data file");

            // A missing path throws FileNotFoundException for both formats, but a text file is
            // handled differently: the NDE Open returns false, IsValidHdf5 rejects the file, and
            // the ODAT Open throws InvalidDataException.
            Assert.Throws<FileNotFoundException>(() => NdeFileFactory.Create(true).Open(missing, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            Assert.False(NdeFileFactory.Create(true).Open(text, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            Assert.False(PreviewNdeFile.IsValidHdf5(text));
            Assert.Throws<FileNotFoundException>(() => new OdatFile().Open(PathOf("missing.odat"), RawCycleStreamMode.ReadOnly, FileMode.Open, false));
            Assert.Throws<InvalidDataException>(() => new OdatFile().Open(text, RawCycleStreamMode.ReadOnly, FileMode.Open, false));
        }
    }
}
