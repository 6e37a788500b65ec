/*
 * Round-trips a full acquisition setup and a few raw cycles through both data file formats, and
 * checks that the setup, the preview and every cycle's samples come back unchanged.
 * WriteAndReadBack drives the writer in the order the acquisition uses: create, patch size, raw
 * cycle initialization, setup and preview, cycles, then save. It then reopens the file and reads
 * everything back. The test compares setups by their XML after one parse and checks both the
 * preview and the file browser's summary. Last, it opens the NDE file directly to inspect its JSON
 * domain setup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.FileAccess.X3File;
using Minoza.Model.Tool;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using MinozaModelImplementation.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinozaFileAccess.Tests
{
    public class X3FileTests
    {
        private const int CycleCount = 4;
        /// <summary>
        /// One group is shared by the writer's initialization and the cycle builder, so every
        /// written cycle has the layout the file was initialized with.
        /// </summary>
        private static readonly IReadOnlyList<Group> Groups = new[] { new Group { AscanCount = 16, AscanPointCount = 64, CscanCountPerAscan = 3 } };

        /// <summary>
        /// Serializes any setup object through the XML parser into a memory stream and decodes it
        /// as UTF-8, giving a string that two setups can be compared by.
        /// </summary>
        internal static string Xml<T>(T setup)
        {
            using (var stream = new MemoryStream())
            {
                JunkyParser.Xml.Parser.Save(stream, setup);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The setup's XML after one parse: XML keeps no null member, so the model's unset parts
        /// (palettes, specimen parts) come back as the setup classes' defaults.
        /// </summary>
        internal static string ParsedXml<T>(T setup) where T : class
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Xml(setup))))
            {
                return Xml(JunkyParser.Xml.Parser.Parse<T>(stream));
            }
        }

        /// <summary>
        /// Copies a cycle's 16-bit A-scan amplitudes into a new array, so the copy stays valid
        /// after the cycle object is refilled.
        /// </summary>
        private static short[] Samples(IRawCycleData cycle)
        {
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        /// <summary>
        /// Writes the setup and a few cycles through X3File, as the acquisition does (the pipeline
        /// initializes the raw cycle file with the first cycle and its groups), then reads them back.
        /// </summary>
        private static Setup WriteAndReadBack(FileType type, string path, Setup setup, out X3Preview preview)
        {
            var cycle = new RawCycleDataBuilder(Groups).CreateRawCycle(0);
            var written = new List<short[]>();
            using (var file = new X3FileFactory().Create(type))
            {
                file.Create(path, FileMode.Create, RawCycleDataPlacementType.Positional);
                file.SetPatchSize(new Minoza.DataComponent.RawCycleStream.Size(CycleCount));
                // Each format's raw cycle file takes the first cycle and the groups before the
                // setup is written; the NDE one also takes a per-group callback, which here
                // answers null for every group.
                if (file.RawCycleFile is NdeFile nde)
                    nde.Initialize(cycle, Groups, group => null);
                else
                    ((OdatFile)file.RawCycleFile).Initialize(cycle, Groups, null);
                file.WriteSetupAndPreview(setup);
                for (int i = 0; i < CycleCount; i++)
                {
                    // The same cycle object is refilled with seed i + 1 for each position, so its
                    // samples are copied before the next fill; written[i] then holds what position
                    // i must read back.
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                    written.Add(Samples(cycle));
                    file.WriteAt(new Position(i), cycle);
                }
                file.SaveAndClose();
            }

            using (var file = new X3FileFactory().Create(type))
            {
                Assert.True(file.OpenExisting(path));
                Assert.True(file.HasModelAndBusinessSetup);
                var read = file.ReadSetup();
                preview = file.ReadPreview();
                // Exactly the four positions written must exist, each marked in use and holding
                // its own samples.
                Assert.Equal(CycleCount, file.GetAllPositions().Count);
                for (int i = 0; i < CycleCount; i++)
                {
                    Assert.Equal(PositionStatus.PositionInUse, file.ReadAt(new Position(i), out var back));
                    Assert.Equal(written[i], Samples(back));
                }
                return read;
            }
        }

        [Fact]
        public void NdeAndOdatFilesKeepTheSetupThePreviewAndTheCycles_NdeAlsoTheDomainSetup()
        {
            using (var environment = new ModelEnvironment())
            {
                var setup = environment.Controller.ExtractFullSetup();
                foreach (var type in new[] { FileType.Hdf5, FileType.ExtensibleFile })
                {
                    string path = Path.Combine(environment.Folder, type == FileType.Hdf5 ? "data.nde" : "data.odat");
                    var read = WriteAndReadBack(type, path, setup, out var preview);

                    // The written side goes through one extra parse because XML drops null
                    // members, and the read setup carries the setup classes' defaults in their
                    // place.
                    Assert.Equal(ParsedXml(setup.Business), Xml(read.Business));
                    Assert.Equal(ParsedXml(setup.Model), Xml(read.Model));
                    Assert.Equal(setup.Model.SoftwareInformation.FullSoftwareVersion, preview.Version);
                    // The preview's channel count is the number of contexts summed over every
                    // context group of the first device.
                    Assert.Equal(setup.Business.DeviceSetups[0].ContextGroupSetups.Sum(group => group.ContextSetups.Count), preview.ChannelQuantity);

                    // The browser's preview of the file: the module by its display name.
                    var info = Minoza.FileAccess.File.GetFilePreviewInfo(path);
                    Assert.Equal((Path.GetFileName(path), "OMNIX3-PA32128PR", preview.ChannelQuantity), (info.FileName, info.Module, info.ChannelQuantity));
                }

                var nde = NdeFileFactory.Create(true);
                Assert.True(nde.Open(Path.Combine(environment.Folder, "data.nde"), RawCycleStreamMode.ReadOnly, FileMode.Open, false));
                // The domain setup string may end in NUL padding, which is trimmed before the JSON
                // parse; the NDE file is disposed right after the read, before any assert can
                // throw.
                var domain = JObject.Parse(nde.ReadDomainSetup().TrimEnd('\0'));
                nde.Dispose();
                Assert.Equal("3.3.0", (string)domain["version"]);
                // The domain setup lists one group per context group of the first device.
                Assert.Equal(setup.Business.DeviceSetups[0].ContextGroupSetups.Count, ((JArray)domain["groups"]).Count);
            }
        }
    }
}
