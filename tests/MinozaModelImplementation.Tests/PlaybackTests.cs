using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.DataComponent;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.Foundation.Storage;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class PlaybackTests
    {
        private static short[] Samples(Minoza.DataComponent.RawData.IRawCycleData cycle)
        {
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        [Fact]
        public void TheDataCursorMovesToTheGroupsPlaybackPositionInMillimetres()
        {
            using (var environment = new ModelEnvironment())
            {
                var inspection = environment.Controller.Inspection;
                // A distance encoder on the scan axis, positions in millimetres.
                var scanEncoder = inspection.ConfiguredEncoders[EncoderAxis.Scan];
                scanEncoder.Value = scanEncoder.AvailableValues.First(encoder => encoder != EncoderIdentifier.Time);
                // A conventional group whose probe stands 25 mm further along the scan.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                device.Groups.Single(g => g.GroupTechnology.Value == Technology.ConventionalUltrasound).SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value = 25;
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.PauseOrResume();

                // The playback at 20 mm; the group's data cursor and the data cursor moved to it are at 20 mm.
                inspection.ScanPosition.Value = 20;
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                Assert.Equal(20, group.ScanDataCursor.Position.Value, 6);
                ((PlaybackCommandManager)environment.Controller.Devices.Items[0].DebugMenuPlaybackCommand).MoveDataCursorToCurrentGroupPosition();
                Assert.Equal(20, inspection.ScanPosition.Value, 6);

                // The scan saved and opened again: at 41 mm, which the conventional group plays on
                // its own axis shifted by the 25 mm, its data cursor and its B-scan's are at 41 mm,
                // not 41 + 25 = 66.
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                for (int position = 0; position < 50; position++)
                    file.WriteAt(new Minoza.DataComponent.Position(position), cycle);
                var files = environment.Controller.FileController;
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                files.SaveData(data, "Offsets.odat");
                var opened = files.LoadData(data, "Offsets.odat", false);
                Assert.Empty(opened.OpenError.Cast<object>().Concat(opened.Validation.Cast<object>()));
                device = environment.Controller.Devices.Items[0];
                var conventional = (IInternalGroup)device.Groups.Single(g => g.GroupTechnology.Value == Technology.ConventionalUltrasound);
                device.Groups.CurrentSelection.Value = conventional;
                ModelEnvironment.RunDispatcherQueue();
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.ABC;
                display.Layout.Selected.Value.Show();
                inspection.ScanPosition.Value = 41;
                Assert.Equal(41, conventional.ScanDataCursor.Position.Value, 6);
                var bscan = display.Layout.Selected.Value.GetScansOfType<IBScan>().Single();
                Assert.Equal(conventional.ID, bscan.GroupId);
                Assert.Equal(41, bscan.DataCursor.Segments[0].Start.X, 6);
            }

            // On the start's time encoder, a linear group (aperture 16 on elements 1 to 64 by 4 at
            // 30 degrees: 13 laws, the first exiting at 128 + 7.5 = 135.5 mm) over the data area
            // from 10 to 40 mm in 2 mm cells, cells 0 to 4 recorded, each its own samples, paused:
            // the index data cursor is put on the first law, 135.5 mm, as the encoded pause puts
            // it, and the scan data cursor on cell 1 (12 mm) plays that cell.
            byte[] saved;
            var written = new List<short[]>();
            using (var environment = new ModelEnvironment())
            {
                var inspection = environment.Controller.Inspection;
                var group = environment.Controller.Devices.Items[0].Groups[0];
                group.FormationSettings.Type.Value = FormationType.Linear;
                var linear = group.FormationSettings.Linear.Value;
                (linear.ElementAperture.Value, linear.FirstElement.Value, linear.LastElement.Value, linear.ElementStep.Value) = (16, 1, 64, 4);
                linear.BeamRefractedAngle.Value = 30;
                (inspection.Patch.ScanStart.Value, inspection.Patch.ScanEnd.Value, inspection.Patch.ScanResolution.Value) = (10, 40, 2);
                environment.StateMachine.StartAcquisition(true);
                var layout = environment.Controller.DisplaySettings.Layout.Selected.Value;
                layout.Show();
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                // Cells 0 to 4 recorded and paused, then 5 to 7 after a resume and paused again: each
                // time the index is on the first law, 135.5 mm (not 135.5 added to itself), and the
                // scan data cursor on cell 1 (12 mm), then on the last cell (24 mm), plays it.
                foreach (var (last, position) in new[] { (4, 12.0), (7, 24.0) })
                {
                    if (written.Count != 0)
                    {
                        environment.StateMachine.PauseOrResume();
                        layout.Deactivate();
                        layout.Activate();
                    }
                    for (int cell = written.Count; cell <= last; cell++)
                    {
                        RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(cell + 1));
                        written.Add(Samples(cycle));
                        file.WriteAt(new Minoza.DataComponent.Position(cell), cycle);
                    }
                    environment.StateMachine.PauseOrResume();
                    layout.Deactivate();
                    layout.Activate();
                    Assert.Equal(135.5, inspection.IndexPosition.Value, 6);
                    inspection.ScanPosition.Value = position;
                    var pipeline = ((DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<PipelineStandIn>().Single();
                    Assert.Equal(written[(int)(position - 10) / 2], Samples(pipeline.PushedCycles.Last()));
                }
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                environment.Controller.FileController.SaveData(data, "Linear.odat");
                saved = System.IO.File.ReadAllBytes(System.IO.Path.Combine(data.FullPath, "Linear.odat"));
            }

            // Saved and opened on a fresh instrument, shown: the index data cursor is on the first
            // law again, 135.5 mm, and the scan data cursor on cells 2 and 4 (14 and 18 mm) plays them.
            using (var environment = new ModelEnvironment())
            {
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                System.IO.Directory.CreateDirectory(data.FullPath);
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(data.FullPath, "Linear.odat"), saved);
                environment.StateMachine.StartAcquisition(true);
                Assert.Empty(environment.Controller.FileController.LoadData(data, "Linear.odat", false).OpenError);
                environment.Controller.DisplaySettings.Layout.Selected.Value.Show();
                var inspection = environment.Controller.Inspection;
                Assert.Equal(135.5, inspection.IndexPosition.Value, 6);
                var pipeline = ((DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<PipelineStandIn>().Single();
                foreach (var (cell, position) in new[] { (2, 14.0), (4, 18.0) })
                {
                    inspection.ScanPosition.Value = position;
                    Assert.Equal(written[cell], Samples(pipeline.PushedCycles.Last()));
                }
            }

            // Added after the start: Conv (scan offset 8 mm) and Tofd (Pulser2 with its receiver,
            // scan offset 3 mm); the start's group then made Linear (aperture 16 on elements 1..64
            // by 4 at 45°, 13 laws). Encoded at 40 steps/mm from 10 to 40 mm in 2 mm cells, cycles
            // 0..5 recorded and paused into analysis, the layout shown again as the display does.
            using (var environment = new ModelEnvironment())
            {
                var inspection = (Inspection)environment.Controller.Inspection;
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly().MechanicalSettings.ScanOffset.Value = 8;
                var probe = device.ConventionalTechnology.Connector.AddProbeAssembly(new ProbeAssemblyIdentifier(2));
                probe.HasReceiver = true;
                probe.MechanicalSettings.ScanOffset.Value = 3;
                var tofd = device.Groups[2];
                tofd.FormationSettings.Conventional.Value.InspectionTechnique.Value = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd;
                device.Groups[0].FormationSettings.Type.Value = FormationType.Linear;
                var linear = device.Groups[0].FormationSettings.Linear.Value;
                (linear.ElementAperture.Value, linear.FirstElement.Value, linear.LastElement.Value, linear.ElementStep.Value) = (16, 1, 64, 4);
                linear.BeamRefractedAngle.Value = 45;
                inspection.Encoders[new EncoderIdentifier(1)].Resolution.Value = 40;
                inspection.ConfiguredEncoders[EncoderAxis.Scan].Value = new EncoderIdentifier(1);
                (inspection.Patch.ScanResolution.Value, inspection.Patch.ScanStart.Value, inspection.Patch.ScanEnd.Value) = (2, 10, 40);
                environment.StateMachine.StartAcquisition(true);
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                for (int position = 0; position < 6; position++)
                {
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(position + 1));
                    file.WriteAt(new Minoza.DataComponent.Position(position), cycle);
                }
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.AB;
                environment.StateMachine.PauseOrResume();
                display.Layout.Selected.Value.Deactivate();
                display.Layout.Selected.Value.Activate();

                // The index data cursor is at Lin's first beam, 135.5 mm, its law 0; the others'
                // index axis is the patch's, 0..48 mm. Each group chosen is handed its own cell, the
                // same law: Conv at 22 and 28 mm its cells (22 - 8 - 10) / 2 = 2 and 5, Tofd at 17 and
                // 23 mm its cells 2 and 5, Lin again at 14 and 20 mm its cells 2 and 5 (Conv and Tofd
                // were handed 135.5 mm, outside their index axis: no cycle).
                Assert.Equal(135.5, inspection.IndexPosition.Value, 6);
                foreach (var (group, scan, cell) in new[] { (1, 22.0, 2), (1, 28.0, 5), (2, 17.0, 2), (2, 23.0, 5), (0, 14.0, 2), (0, 20.0, 5) })
                {
                    device.Groups.CurrentSelection.Value = device.Groups[group];
                    var pipeline = ((Minoza.DataComponent.DataComponentStandIn)((Minoza.BusinessCore.IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<Minoza.DataComponent.PipelineStandIn>().Single();
                    pipeline.PushedCycles.Clear();
                    inspection.ScanPosition.Value = scan;
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(cell + 1));
                    Assert.Equal(Samples(cycle), Samples(pipeline.PushedCycles.Single()));
                }
                Assert.Equal(135.5, inspection.IndexPosition.Value, 6);

                // Tofd chosen with its B-scan, imperial: the B-scan's scan axis, Tofd's cells 13..43 mm
                // by 2, is 12 / 25.4 = 0.47244 to 44 / 25.4 = 1.73228 in (the index cursor's change of
                // unit threw KeyNotFoundException: the GPU tracking knew only the start's group).
                device.Groups.CurrentSelection.Value = tofd;
                display.LayoutId.Value = LayoutType.AB;
                display.Layout.Selected.Value.Show();
                try
                {
                    Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    var scanAxis = display.Layout.Selected.Value.GetScansOfType<IBScan>().Single().DisplayAxes.DataAxes[AxisType.VolumetricScan].ReferenceAxis;
                    Assert.Equal(0.47244, scanAxis.Start.Value, 5);
                    Assert.Equal(1.73228, scanAxis.End.Value, 5);
                }
                finally
                {
                    Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
            }
        }

        [Fact]
        public void ATimeBasedScanPausedPlaysItsLastCycle()
        {
            using (var environment = new ModelEnvironment())
            {
                // The start's time encoder, the data area from 10 to 40 mm in 2 mm cells, the
                // layout shown; the cycles are written into the working file as the acquisition
                // does, each its own samples.
                var inspection = environment.Controller.Inspection;
                (inspection.Patch.ScanStart.Value, inspection.Patch.ScanEnd.Value, inspection.Patch.ScanResolution.Value) = (10, 40, 2);
                environment.StateMachine.StartAcquisition(true);
                var layout = environment.Controller.DisplaySettings.Layout.Selected.Value;
                layout.Show();
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                var written = new List<short[]>();

                // Cells 0 to 4 recorded, then 5 to 7 after a resume; each pause, the layout shown
                // again (the display restarts its pipeline), puts the data cursor on the last cell,
                // 10 + 4 x 2 = 18 mm, then 10 + 7 x 2 = 24 mm, and plays it.
                foreach (var (last, position) in new[] { (4, 18.0), (7, 24.0) })
                {
                    if (written.Count != 0)
                    {
                        environment.StateMachine.PauseOrResume();
                        layout.Deactivate();
                        layout.Activate();
                    }
                    for (int cell = written.Count; cell <= last; cell++)
                    {
                        RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(cell + 1));
                        written.Add(Samples(cycle));
                        file.WriteAt(new Minoza.DataComponent.Position(cell), cycle);
                    }
                    environment.StateMachine.PauseOrResume();
                    layout.Deactivate();
                    layout.Activate();
                    Assert.Equal(position, inspection.ScanPosition.Value, 6);
                    var pipeline = ((DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<PipelineStandIn>().Single();
                    Assert.Equal(written[last], Samples(pipeline.PushedCycles.Last()));
                }
            }
        }
    }
}
