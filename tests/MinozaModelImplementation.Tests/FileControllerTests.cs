using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.Foundation.Storage;
using Minoza.Model;
using Minoza.Model.File;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.Validation;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class FileControllerTests
    {
        private const int CycleCount = 4;

        private static short[] Samples(IRawCycleData cycle)
        {
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        private static string[] DataRows(string csvPath, string firstRowStart)
        {
            var lines = File.ReadAllLines(csvPath);
            int header = Array.FindIndex(lines, line => line.StartsWith(firstRowStart, StringComparison.Ordinal));
            Assert.True(header >= 0);
            return lines.Skip(header + 1).Where(line => line.Length != 0).ToArray();
        }

        [Fact]
        public void TheScanIsSavedToADataFileLoadedBackPreviewedAndExportedToCsv()
        {
            var written = new List<short[]>();
            byte[] saved;
            using (var environment = new ModelEnvironment())
            {
                var files = environment.Controller.FileController;
                // A setup load of a missing file is refused; the scan below is still saved.
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                Assert.Equal(FileErrorType.FileDoesNotExist, Assert.Single(files.LoadSetup(data, "Missing" + FileExtensions.FreedomSetupExtension, false).OpenError));
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, environment.StateMachine.CurrentState);
                environment.Controller.DisplaySettings.LayoutId.Value = Minoza.Model.Display.LayoutType.ABCS;

                // The stand-in engine acquires nothing: the scan's cycles are written into the
                // working file as the acquisition does, one per scan position, for the device's groups.
                // The highest context's samples are all 31,907, every gate's echo at 12.64 µs.
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                int contexts = groups[0].AscanCount;
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var scan = (OdatFile)environment.FileAccess.RawCycleFile;
                scan.Initialize(cycle, groups, null);
                for (int i = 0; i < CycleCount; i++)
                {
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                    cycle.ConcreteAscanAmplitude16.DiscreteMemoryZones[contexts - 1].Fill(31907);
                    foreach (var cscans in cycle.ConcreteCscanData.DiscreteMemoryZones)
                        cscans.Fill(new RawCScan { Peak = i + 1, AbsolutePositionPeak = 12.64e-6f, AbsolutePositionCrossing = 12.64e-6f });
                    written.Add(Samples(cycle));
                    Assert.Equal(PositionStatus.PositionInUse, scan.WriteAt(new Position(i), cycle));
                }
                Assert.True(files.EstimateFileSize() > 0);

                // A save as .nde, refused for the .odat working file, writes nothing and leaves
                // the working file open: the scan is saved right after.
                files.SaveData(data, "Scan.nde");
                Assert.False(File.Exists(Path.Combine(data.FullPath, "Scan.nde")));
                string name = "Scan" + files.DataFileExtension();
                files.SaveData(data, name);
                string path = Path.Combine(data.FullPath, name);
                Assert.True(File.Exists(path));
                Assert.Equal(State.Analysis, environment.StateMachine.CurrentState);
                var preview = files.PreviewFile(path);
                Assert.Equal((name, new FileInfo(path).Length), (preview.FileName, preview.Size));
                saved = File.ReadAllBytes(path);

                var opened = files.LoadData(data, name, false);
                Assert.Empty(opened.OpenError);
                Assert.Empty(opened.Validation);
                Assert.True(files.IsDataFileLoaded);
                // The loaded scan, gate A's threshold set to 37 % in analysis, is saved again as
                // Analysed and shown under that name; loaded back, it holds gate A at 37 % and the
                // scan's cycles.
                Func<IGate> gateA = () => GateHelper.GetGate(environment.Controller.Devices.Items[0].Groups[0], GateID.A);
                gateA().Threshold.Value = 37;
                files.SaveData(data, "Analysed.odat");
                Assert.Equal("Analysed.odat", environment.Controller.DisplaySettings.FileName.Value);
                // A save that fails on its copy (the name asks for a folder "Pipe 3" that is not
                // there) writes nothing and leaves the name shown: Analysed.odat (was "4 in.odat").
                files.SaveData(data, "Pipe 3/4 in.odat");
                Assert.Equal("Analysed.odat", environment.Controller.DisplaySettings.FileName.Value);
                Assert.Empty(files.LoadData(data, "Analysed.odat", false).OpenError);
                Assert.Equal(37, gateA().Threshold.Value, 6);
                var loaded = environment.FileAccess.RawCycleFile;
                Assert.Equal(CycleCount, loaded.GetAllPositions().Count);
                Assert.Equal(PositionStatus.PositionInUse, loaded.ReadAt(new Position(2), out var back));
                Assert.Equal(written[2], Samples(back));

                // A legacy .opd that cannot be converted is refused, and the scan stays open.
                File.WriteAllBytes(Path.Combine(data.FullPath, "Old.opd"), new byte[] { 5, 6, 7, 8 });
                Assert.Equal(LegacyConversionErrorCode.UnsupportedFile, files.LoadData(data, "Old.opd", false).LegacyConversionErrorCode);
                Assert.Equal(PositionStatus.PositionInUse, environment.FileAccess.RawCycleFile.ReadAt(new Position(2), out back));
                Assert.Equal(written[2], Samples(back));

                string exports = Path.Combine(environment.Folder, "Export");
                Directory.CreateDirectory(exports);

                // C-scan: one row per context (highest first), one column per scan position; the
                // positions written hold a value, the others none.
                var cscanRows = DataRows(files.ExportCScanData(exports, 0), "Deg / mm");
                Assert.Equal(contexts, cscanRows.Length);
                Assert.All(cscanRows, row =>
                {
                    var cells = row.Split('\t');
                    Assert.All(cells.Skip(1).Take(CycleCount), cell => double.Parse(cell, CultureInfo.InvariantCulture));
                    Assert.All(cells.Skip(1 + CycleCount), cell => Assert.Equal("---", cell));
                });

                // Gate A's position: each row the true depth of its own beam, v·(t − beam delay)/2·cos(angle)
                // at 3,240 m/s, e.g. 70° (9.04 µs): 3240 × 3.60 µs / 2 × cos 70° = 1.99 mm.
                var group = environment.Controller.Devices.Items[0].Groups[0];
                group.CScanDataSources[0].Value = CScanDataSource.CreatePositionDataSource(Minoza.Model.UltrasoundTechnology.Gate.GateID.A);
                var depthRows = DataRows(files.ExportCScanData(exports, 0), "Deg / mm");
                foreach (var (row, angle, depth) in new[] { (0, "70.000", "1.99"), (1, "69.000", "2.12"), (contexts - 1, "40.000", "7.35") })
                    Assert.Equal(new[] { angle }.Concat(Enumerable.Repeat(depth, CycleCount)), depthRows[row].Split('\t').Take(1 + CycleCount));

                // B-scan: one line of A-scan samples per context (highest first) and scan
                // position, as amplitudes. At 200 % (soft gain 0 dB) the ±100 % samples span ±200 %,
                // 400 % over 65,536 steps; sample 31,907 is step 31,908 (sample −1 is 0): 194.75 %.
                Assert.Equal(200, environment.Controller.DisplaySettings.PercentageMode.Value);
                var bscanRows = DataRows(files.ExportBScanData(exports), "Values are displayed in amplitude (%).").Skip(1).ToArray();
                for (int i = 0; i < CycleCount; i++)
                    Assert.Equal(string.Join("\t", Enumerable.Repeat("194.75", groups[0].AscanPointCount)), bscanRows[i]);
                Assert.StartsWith("---", bscanRows[CycleCount]);

                // Raw cycles: the descriptors of the first cycle, one file per kind in a folder
                // named after the export; one A-scan descriptor per context.
                files.ExportRawCycleData(Path.Combine(exports, "Raw.csv"));
                var ascanDescriptors = File.ReadAllLines(Path.Combine(exports, "Raw", "AscanDescriptor.csv")).Skip(1).Where(line => line.Length != 0).ToArray();
                Assert.Equal(contexts, ascanDescriptors.Length);
                Assert.All(ascanDescriptors, line => Assert.Equal(groups[0].AscanPointCount.ToString(CultureInfo.InvariantCulture), line.Split(';')[1]));

                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, environment.StateMachine.CurrentState);
            }

            // Gate A's echo recorded at the depth 6 + 1.5·p + 0.25·c mm (scan cell p, law c at its
            // angle; raster lines 0 and 1 of a raster scan) on a fresh instrument: the position export
            // gives each law's row that depth, converted at the law's own angle.
            string Depth(int p, uint c) => (6 + 1.5 * p + 0.25 * c).ToString("F2", CultureInfo.InvariantCulture);
            string[][] Record(Action<IGroup, Minoza.Model.Inspection.Inspection> configure, string header, params double[] angles)
            {
                using (var environment = new ModelEnvironment())
                {
                    var group = environment.Controller.Devices.Items[0].Groups[0];
                    var inspection = (Minoza.Model.Inspection.Inspection)environment.Controller.Inspection;
                    configure(group, inspection);
                    environment.StateMachine.StartAcquisition(true);
                    var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                    var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                    var scan = (OdatFile)environment.FileAccess.RawCycleFile;
                    scan.Initialize(cycle, groups, null);
                    bool raster = inspection.Type.Value == Minoza.Model.Inspection.InspectionType.Raster;
                    for (int line = 0; line < (raster ? 2 : 1); line++)
                        for (int p = 0; p < 6; p++)
                        {
                            foreach (var law in group.FormationSettings.Contexts.Value)
                            {
                                float time = (float)(2e-3 * (6 + 1.5 * p + 0.25 * law.ID) / (group.Velocity.TotalVelocity.Value * Math.Cos(angles[law.ID] * Math.PI / 180)) + law.BeamDelay * 1e-6);
                                cycle.RawCscanPerContext().DiscreteMemoryZones[(int)law.ID].Fill(new RawCScan { AbsolutePositionPeak = time, AbsolutePositionCrossing = time });
                            }
                            scan.WriteAt(raster ? new Position(p, line * angles.Length, PositionUnitType.PositionIndex) : new Position(p), cycle);
                        }
                    var files = environment.Controller.FileController;
                    files.SaveData(new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File)), "Scan.odat");
                    group.CScanDataSources[0].Value = CScanDataSource.CreatePositionDataSource(GateID.A);
                    return DataRows(files.ExportCScanData(environment.Folder, 0), header).Select(row => row.Split('\t')).ToArray();
                }
            }

            // A compound of two apertures at 30, 40 and 50° (laws 0 to 5), one line: each row labelled
            // and converted at its law's angle, 50, 50, 40, 40, 30, 30 (labels were 50, 40, 30, 20, 10, 0);
            // law 4 (50°), cell 0: 6 + 0.25 × 4 = 7.00 mm (was 7.00 × cos 40° / cos 50° = 8.34).
            var rows = Record((group, inspection) =>
            {
                group.FormationSettings.Type.Value = FormationType.Compound;
                var compound = group.FormationSettings.Compound.Value;
                (compound.FirstBeamAngle.Value, compound.LastBeamAngle.Value, compound.BeamAngleStep.Value) = (30, 50, 10);
                (compound.ElementAperture.Value, compound.LastElement.Value) = (16, 17);
            }, "Deg / mm", 30, 30, 40, 40, 50, 50);
            for (int r = 0; r < 6; r++)
                Assert.Equal(new[] { (50 - 10 * (r / 2)).ToString("F3", CultureInfo.InvariantCulture) }.Concat(Enumerable.Range(0, 6).Select(p => Depth(p, (uint)(5 - r)))), rows[r].Take(7));

            // Raster, 40..60° by 5 (laws 0 to 4), 6 × 15 cells of three lines 10 mm apart, lines 0 and 1
            // recorded; one row a cell (was one a millimetre of index 0..28, 29 rows), from index cell 14
            // down, cell i law i % 5 of line i / 5. Law 4 (60°), line 0, scan cell 0 (row 10): 7.00 mm
            // (was 7.00 × cos 40° / cos 60° = 10.72, every row at 40°).
            rows = Record((group, inspection) =>
            {
                var sectorial = group.FormationSettings.Sectorial.Value;
                (sectorial.FirstBeamAngle.Value, sectorial.LastBeamAngle.Value, sectorial.BeamAngleStep.Value) = (40, 60, 5);
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.Raster;
                inspection.Encoders[new Minoza.Model.Inspection.Encoder.EncoderIdentifier(1)].Resolution.Value = 40;
                inspection.Encoders[new Minoza.Model.Inspection.Encoder.EncoderIdentifier(2)].Resolution.Value = 40;
                (inspection.Patch.ScanResolution.Value, inspection.Patch.ScanStart.Value, inspection.Patch.ScanEnd.Value) = (2, 0, 10);
                (inspection.Patch.IndexResolution.Value, inspection.Patch.IndexStart.Value, inspection.Patch.IndexEnd.Value) = (10, 0, 28);
            }, "Deg / mm", 40, 45, 50, 55, 60);
            Assert.Equal(15, rows.Length);
            for (int r = 0; r < 15; r++)
                Assert.Equal(Enumerable.Range(0, 6).Select(p => r < 5 ? "---" : Depth(p, (uint)(14 - r) % 5)), rows[r].Skip(1));

            // A linear scan at 45°, its laws 0 to 4 in rows numbered 5 to 1 with no unit: row 5 (law 4),
            // cell 0: 7.00 mm; row 1 (law 0), cell 4: 6 + 1.5 × 4 = 12.00 mm. The export threw
            // 'Export as None not supported'.
            rows = Record((group, inspection) =>
            {
                group.FormationSettings.Type.Value = FormationType.Linear;
                var linear = group.FormationSettings.Linear.Value;
                (linear.ElementAperture.Value, linear.FirstElement.Value, linear.LastElement.Value, linear.ElementStep.Value) = (16, 1, 20, 1);
                linear.BeamRefractedAngle.Value = 45;
            }, " / mm", 45, 45, 45, 45, 45);
            for (int r = 0; r < 5; r++)
                Assert.Equal(new[] { (5 - r).ToString(CultureInfo.InvariantCulture) }.Concat(Enumerable.Range(0, 6).Select(p => Depth(p, (uint)(4 - r)))), rows[r].Take(7));

            // Opened on a fresh instrument (layout A) and shown as the display shows it, the scan saved
            // with layout ABCS is played through: its cycles handed to the engine, then the one at the
            // data cursor (position 0).
            using (var environment = new ModelEnvironment())
            {
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                Directory.CreateDirectory(data.FullPath);
                File.WriteAllBytes(Path.Combine(data.FullPath, "Scan.odat"), saved);
                environment.StateMachine.StartAcquisition(true);
                Assert.Empty(environment.Controller.FileController.LoadData(data, "Scan.odat", false).OpenError);
                var tracked = new List<PlaybackType>();
                ((PlaybackCommandManager)environment.Controller.Devices.Items[0].DebugMenuPlaybackCommand).PlayBackTracker += played => tracked.Add(played.PlaybackType);
                environment.Controller.DisplaySettings.Layout.Selected.Value.Show();
                Assert.Equal(new[] { PlaybackType.PlayAll, PlaybackType.PlayAt }, tracked.ToArray());
                var pipeline = ((DataComponentStandIn)((Minoza.BusinessCore.IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<PipelineStandIn>().Single();
                Assert.Equal(written.Append(written[0]), pipeline.PushedCycles.Select(Samples));
            }
        }

        [Fact]
        public void ALawFileWrittenInItsFormatIsLoadedIntoTheGroup_OneReachingPastTheProbeIsRefused()
        {
            using (var environment = new ModelEnvironment())
            {
                var files = environment.Controller.FileController;
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var businessGroup = (Minoza.BusinessCore.IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups[0];
                // The group's probe: a sixteen-element linear array added to the user catalog.
                var catalog = environment.Controller.ProbeSources;
                var key = new ProbeKey(ProbeKeyType.Probe, "Test", "L16", "1", "", "", ProbeConfigurationType.SingleLinearArray);
                var transducer = catalog.ProbeFactory.CreateEditable(key);
                transducer.MultiElementTransducer.PrimaryAxis.ElementQuantity.Value = 16;
                catalog.UserSource.Add(transducer);
                group.SourceProbeAssembly.Value.Pulser.ConfiguredTransducer.Value = catalog.UserSource[key];

                // Two laws of eight elements from the given first elements, in the format
                // LawFileSerializer reads: angles in tenths of a degree, the velocity in m/s, delays
                // in microseconds, lengths in mm, elements numbered from 1.
                string WriteLawFile(string name, int firstLawElement, int secondLawElement)
                {
                    var text = new StringBuilder("5.3\n2\n");
                    foreach (var (first, angle) in new[] { (firstLawElement, 450), (secondLawElement, 550) })
                    {
                        text.Append("8 " + first + " " + first + " " + angle + " 0 3240 0 0 0 20\n");
                        for (int element = 1; element <= 8; element++)
                            text.Append(element + " " + (0.01 * element).ToString(CultureInfo.InvariantCulture) + " 0.02\n");
                    }
                    string path = Path.Combine(environment.Folder, name + FileExtensions.Law);
                    File.WriteAllText(path, text.ToString());
                    return path;
                }

                string[] EmitterIndexes() => environment.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0].ContextSetups
                    .Select(law => string.Join(" ", law.EmitterElementOutputSetups.Select(e => e.Index))).ToArray();

                string custom = WriteLawFile("Custom", 1, 9);
                var opened = files.LoadLawFile(custom, group.ID);
                Assert.Empty(opened.OpenError);
                Assert.Empty(opened.Validation);
                Assert.Equal(FormationType.Custom, group.FormationSettings.Type.Value);
                Assert.Equal("Custom" + FileExtensions.Law, group.FormationSettings.Custom.Value.LawFilename.Value);
                Assert.Equal(2, businessGroup.ContextsCount);
                Assert.Equal(File.ReadAllBytes(custom), businessGroup.LawFile);
                var loaded = new[] { "0 1 2 3 4 5 6 7", "8 9 10 11 12 13 14 15" };
                Assert.Equal(loaded, EmitterIndexes());

                // The program's setup with the custom laws is valid and applies again.
                var setup = environment.Controller.ExtractFullSetup();
                Assert.Empty(environment.Controller.ValidateSetup(setup, false).Validations);
                environment.Controller.ApplySetup(setup);
                Assert.Equal(FormationType.Custom, group.FormationSettings.Type.Value);
                Assert.Equal(loaded, EmitterIndexes());

                // Laws on elements 10 to 17 and 16 to 23 reach past the probe's sixteen elements.
                opened = files.LoadLawFile(WriteLawFile("PastTheProbe", 10, 16), group.ID);
                Assert.Contains(ValidationType.UnsupportedElementQuantity, opened.Validation);
                Assert.Equal(loaded, EmitterIndexes());
            }
        }
    }
}
