/*
 * Writes a small raw-data file of each kind, ODAT and NDE, through the X3 file factory, then reads
 * it back with ExtensibleFileReader and compares the A-scan samples at each position. Write fills
 * one raw cycle per position and records its samples before writing it. The test then checks the
 * two setups, the position count, and the samples of every position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.FileAccess.X3File;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Minoza.Ultrasound;
using Xunit;

namespace MinozaUltrasound.Tests
{
    public class ExtensibleFileReaderTests : IDisposable
    {
        private const int PositionCount = 2;
        /// <summary>
        /// The single group has one A-scan of 16 points and 3 C-scan values per A-scan; the 16
        /// asserted below comes from here.
        /// </summary>
        private static readonly IReadOnlyList<Group> Groups = new[] { new Group { AscanCount = 1, AscanPointCount = 16, CscanCountPerAscan = 3 } };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, created in
        /// the constructor and deleted with its contents in Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MinozaUltrasound.Tests", Guid.NewGuid().ToString("N"));

        public ExtensibleFileReaderTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Samples copies every 16-bit A-scan amplitude of the cycle into a new array.
        /// </summary>
        private static short[] Samples(IRawCycleData cycle)
        {
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        /// <summary>
        /// Writes a setup and one 16-sample beam at each of two positions through X3File; returns
        /// the samples written at each position.
        /// </summary>
        private static List<short[]> Write(FileType type, string path)
        {
            // One cycle buffer is built and reused for every position.
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
            var written = new List<short[]>();
            using (var file = new X3FileFactory().Create(type))
            {
                file.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional);
                // The patch size equals the number of positions written.
                file.SetPatchSize(new Minoza.DataComponent.RawCycleStream.Size(PositionCount));
                // An NDE raw file is initialized with a per-group function, which here returns
                // null for every group; an ODAT one takes null in that place.
                if (file.RawCycleFile is NdeFile nde)
                    nde.Initialize(cycle, Groups, group => null);
                else
                    ((OdatFile)file.RawCycleFile).Initialize(cycle, Groups, null);
                file.WriteSetup(new Setup(new BusinessSetup(), new ModelSetup(), null, null));
                for (int i = 0; i < PositionCount; i++)
                {
                    // Filling with i + 1 gives each position its own samples. They are copied
                    // before WriteAt because the next fill overwrites the same buffer.
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                    written.Add(Samples(cycle));
                    file.WriteAt(new Position(i), cycle);
                }
                file.SaveAndClose();
            }
            return written;
        }

        [Fact]
        public void ReadsThePositionsAndTheAscanOfAnOdatAndAnNdeFile()
        {
            foreach (var type in new[] { FileType.ExtensibleFile, FileType.Hdf5 })
            {
                // Hdf5 is written as .nde and ExtensibleFile as .odat, and the reader opens either
                // one by its path.
                string path = Path.Combine(_folder, type == FileType.Hdf5 ? "data.nde" : "data.odat");
                var written = Write(type, path);

                using (var reader = new ExtensibleFileReader(path))
                {
                    Assert.NotNull(reader.BusinessSetup);
                    Assert.NotNull(reader.ModelSetup);
                    Assert.Equal(PositionCount, reader.Positions.Count);
                    for (int i = 0; i < PositionCount; i++)
                    {
                        // ReadRawCycleData loads position i, and ReadAscanData(0) then reads the
                        // first A-scan of that loaded cycle.
                        Assert.True(reader.ReadRawCycleData(i));
                        var ascan = reader.ReadAscanData(0);
                        Assert.Equal(16, ascan.Count);
                        Assert.Equal(written[i], Enumerable.Range(0, ascan.Count).Select(n => ascan[n]).ToArray());
                    }
                }
            }
        }
    }
}
