using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.Foundation.Storage;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Probe;
using Minoza.Model.Reading;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class LayoutAndDisplayTests
    {
        [Fact]
        public void TheABLayoutSplitsAnAScanAndABScanAndConvertsToTheModelTree()
        {
            var setup = LayoutDispositionDatabase.CreateAB();
            Assert.Equal("AB", setup.DebugName);
            Assert.NotNull(setup.Split.ScanChildNodes.First().AScanDescriptor);
            Assert.NotNull(setup.Split.ScanChildNodes.Last().BScanDescriptor);

            var layout = SetupLayoutDispositionConverter.Convert(setup);
            Assert.Equal("AB", layout.DebugName);
            var split = Assert.IsType<LayoutSplit>(layout.Root);
            Assert.Equal(Orientation.Vertical, split.Orientation);
            Assert.Equal(3, split.ChildNodes.Count);
            Assert.All(split.ChildNodes, node => Assert.Equal(NodeType.Area, node.NodeType));
            Assert.Equal(3, split.ChildNodes[1].Width.MaximumPixels);
            Assert.Equal(2f, split.ChildNodes[2].Width.LayoutProportion);
        }

        [Fact]
        public void AnAxisAdjustedStartAndRangeFollowANewStartAndRange()
        {
            double start = 10, range = 100;
            var startProperty = new SimpleNumericProperty<double>(() => start, v => start = v, () => -1000, () => 1000, () => false, new UnitParameters<double>());
            var rangeProperty = new SimpleNumericProperty<double>(() => range, v => range = v, () => 0, () => 1000, () => false, new UnitParameters<double>());
            using (var limits = new AxisNumericLimits(startProperty, rangeProperty))
            {
                startProperty.Value = 20;
                rangeProperty.Value = 50;
                Assert.Equal(20, limits.AdjustedStart.Value, 6);
                Assert.Equal(50, limits.AdjustedRange.Value, 6);
            }
        }

        [Fact]
        public void TheAmplitudeEnvelopesOfGroups0And8TakeTheirOwnGroupDataIds()
        {
            var groupDataIds = new[] { 0u, 8u }.Select(groupId => new MultiContextCScanEnvelopeConfigurator(
                PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId), forceApply => { })
                .BusinessConfiguration.GroupDataID);
            Assert.Equal(new[] { 1000, 1008 }, groupDataIds);
        }

        [Fact]
        public void TheABCSLayoutOfBeamsFrom42To60DegreesShownInAcquisitionFollowsItsInputsAndStartsAgainWhenShownAgain()
        {
            using (var environment = new ModelEnvironment())
            {
                // The alarms drive outputs, so the pipeline of the layout can start.
                var setup = environment.Controller.ExtractFullSetup();
                var alarms = setup.Model.DeviceSetups[0].Alarms;
                for (int i = 0; i < alarms.Count; i++)
                {
                    alarms[i].DigitalOutput = (Minoza.Model.Setup.Enums.AlarmDigitalOutputType)(i + 1);
                }
                environment.Controller.ApplySetup(setup);

                var device = environment.Controller.Devices.Items[0];
                var group = device.Groups[0];
                var sectorial = group.FormationSettings.Sectorial.Value;
                sectorial.FirstBeamAngle.Value = 42;
                sectorial.LastBeamAngle.Value = 60;
                group.Velocity.TotalVelocity.Value = 3120;
                group.AScanStart.Value = 4;
                group.AScanRange.Value = 36;
                var specimen = environment.Controller.Specimen;
                specimen.Plate.Thickness.Value = 20;
                specimen.SetSpecimenType(PartType.Plate, ScanOrientation.Axial, true, false);
                specimen.Weld.Template.Value = WeldTemplateType.J;
                var display = environment.Controller.DisplaySettings;
                display.ShowWeld.Value = true;
                display.ShowMultipleLegs.Value = true;
                // A second group, beams 30° to 50°, is chosen in setup, and a conventional group
                // is added; the first group is chosen again in acquisition, the layout shown.
                var second = device.PhasedArrayTechnology.CreateGroup(Minoza.Model.UltrasoundTechnology.Technology.PhasedArrayUltrasound, group.SourceProbeAssembly.Value);
                second.FormationSettings.Sectorial.Value.FirstBeamAngle.Value = 30;
                second.FormationSettings.Sectorial.Value.LastBeamAngle.Value = 50;
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                device.Groups.CurrentSelection.Value = second;

                environment.StateMachine.StartAcquisition(true);
                display.LayoutId.Value = LayoutType.ABCS;
                var layout = display.Layout.Selected.Value;
                LayoutUtils.ShowLayout(layout);
                device.Groups.CurrentSelection.Value = group;
                Assert.All(layout.GetScansOfType<IScan>(), scan => Assert.Equal(group.ID, scan.GroupId));
                var pipeline = environment.Core.DataPipeline;
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);

                IAxis Axis<TScan>(AxisType type) where TScan : IScan => layout.GetScansOfType<TScan>().Single().DisplayAxes.DataAxes[type].ReferenceAxis;

                // 4 mm deep at the first beam (42°, 1.56 mm of half path a microsecond) is a round
                // trip of 3.4503 us, programmed on the 10 ns grid as 3.45 us: 3.45 x 1.56 x cos 42° =
                // 3.9996 mm. The 36 mm (31.053 us) are programmed as 3,108 samples, 31.08 us, so the
                // first beam ends at 34.53 x 1.56 x cos 42° = 40.0308 mm.
                Assert.Equal(3.9996, Axis<IAscan>(AxisType.Ultrasound).Start.Value, 4);
                Assert.Equal(3.9996, Axis<IBScan>(AxisType.Ultrasound).Start.Value, 4);
                Assert.Equal(40.0308, Axis<IBScan>(AxisType.Ultrasound).End.Value, 4);
                // The S-scan spans every beam: the last (60°) starts highest, 3.45 x 1.56 x cos 60° =
                // 2.691 mm; the first ends deepest. Across, each beam reaches its sound path x sin of
                // its angle past the exit point: from 3.45 x 1.56 x sin 42° = 3.6013 mm to
                // 34.53 x 1.56 x sin 60° = 46.6500 mm.
                var businessGroup = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                double exitPoint = 1000 * businessGroup.Contexts[0].BeamPositioning.IndexOffsetRelativeToUniverse;
                Assert.All(businessGroup.Contexts, context => Assert.Equal(exitPoint, 1000 * context.BeamPositioning.IndexOffsetRelativeToUniverse, 6));
                Assert.Equal(2.691, Axis<IFormationScan>(AxisType.Ultrasound).Start.Value, 3);
                Assert.Equal(40.0308, Axis<IFormationScan>(AxisType.Ultrasound).End.Value, 3);
                Assert.Equal(exitPoint + 3.6013, Axis<IFormationScan>(AxisType.Index).Start.Value, 3);
                Assert.Equal(exitPoint + 46.6500, Axis<IFormationScan>(AxisType.Index).End.Value, 3);

                // The one-line sectorial C-scan indexes by angle: beams 42° to 60°, half a degree
                // on each side.
                var cscan = layout.GetScansOfType<ICScan>().Single();
                var angleAxis = cscan.DisplayAxes.DataAxes[AxisType.Angle].ReferenceAxis;
                Assert.Equal(UnitType.Degree, angleAxis.Start.Unit);
                Assert.Equal(41.5, angleAxis.Start.Value, 6);
                Assert.Equal(60.5, angleAxis.End.Value, 6);

                // The weld of the 20 mm plate, and its second leg mirrored under the back wall.
                var sections = layout.GetScansOfType<IFormationScan>().Single().WeldOverlay.Sections;
                Func<int, double[]> depths = leg => sections[leg].LeftSegments.Concat(sections[leg].RightSegments)
                    .SelectMany(segment => new[] { segment.FirstPoint.Z, segment.SecondPoint.Z }).ToArray();
                Assert.Equal(0, depths(0).Min(), 6);
                Assert.Equal(20, depths(0).Max(), 6);
                Assert.Equal(20, depths(1).Min(), 6);
                Assert.Equal(40, depths(1).Max(), 6);
                // The J weld's hot pass (0.230769 x 18 mm) turns 90° on each side of the weld and of
                // its HAZ, on the second leg too: pi / 2 x 4.1538 = 6.525 mm.
                var arcs = sections.Take(2).SelectMany(section => section.LeftSegments.Concat(section.RightSegments)).OfType<ArcSegment>().ToList();
                Assert.Equal(8, arcs.Count);
                Assert.All(arcs, arc => Assert.Equal(6.525, arc.Length, 3));
                // Half-wave rectified, the S-scan takes the amplitude palette: only the unrectified signal is RF.
                group.AmplitudeSettings.RectificationType.Value = RectificationType.PositiveHalfWave;
                Assert.Equal(PaletteType.Amplitude, layout.GetScansOfType<IFormationScan>().Single().ActivePaletteType);

                // Amplitude cursors at 30 % and 80 % are 50 % apart.
                using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Amplitude, group.ID))
                {
                    cursors.Reference.Value = 30;
                    cursors.Measure.Value = 80;
                    Assert.Equal(UnitType.Percent, cursors.Reference.Unit);
                    Assert.Equal(UnitType.Percent, cursors.Measure.Unit);
                    Assert.Equal(UnitType.Percent, cursors.Delta.Unit);
                    Assert.Equal(50, cursors.Delta.Value, 6);
                }

                // Scan cursors at 100 and 123.4 mm follow a switch to imperial, shown to 5 decimals:
                // 3.93701 and 4.85827 in; a measure typed as 5 in is 5 - 100 / 25.4 = 1.06299 in
                // from the reference.
                using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Scan, group.ID))
                {
                    cursors.Reference.Value = 100;
                    cursors.Measure.Value = 123.4;
                    try
                    {
                        Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                        Assert.Equal(UnitType.Inch, cursors.Reference.Unit);
                        Assert.Equal(3.93701, cursors.Reference.Value, 5);
                        Assert.Equal(4.85827, cursors.Measure.Value, 5);
                        cursors.Measure.Value = 5;
                        Assert.Equal(1.06299, cursors.Delta.Value, 5);
                    }
                    finally
                    {
                        Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                    }
                }

                // The scan axis, -0.5 to 300.5 mm (1 mm cells from 0 to 300), zoomed twice at a
                // quarter pan shows 150.5 mm from -0.5 + 0.25 · (301 - 150.5) = 37.125 mm.
                var scanAxisZoom = cscan.DisplayAxes.DataAxes[AxisType.Scan].Zoom;
                scanAxisZoom.SetZoomPan(2, 0.25);
                Assert.Equal(2, scanAxisZoom.ZoomFactor, 6);
                Assert.Equal(37.125, scanAxisZoom.ZoomStart.Value, 6);
                Assert.Equal(187.625, scanAxisZoom.ZoomEnd.Value, 6);
                // The S-scan's index axis zoomed five times, panned to its end, shows the last fifth
                // of its 43.0487 mm: from exit point + 46.6500 - 43.0487 / 5 = exit point + 38.0403 mm.
                var indexAxisZoom = layout.GetScansOfType<IFormationScan>().Single().DisplayAxes.DataAxes[AxisType.Index].Zoom;
                indexAxisZoom.SetZoomPan(5, 1);
                Assert.Equal(exitPoint + 38.0403, indexAxisZoom.ZoomStart.Value, 3);
                Assert.Equal(exitPoint + 46.6500, indexAxisZoom.ZoomEnd.Value, 3);

                // In full path, gate A from 9 to 12 µs lies on the A-scan's 3.45 µs + 31.04 µs axis
                // from (9 - 3.45) / 31.04 = 0.1788 of it, for 3 / 31.04 = 0.0966, and on the B-scan
                // from 9 to 12 µs.
                group.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.FullPath;
                var gateA = GateHelper.GetGate(group, GateID.A);
                gateA.Start.Value = UnitUtils.Convert(9, UnitType.Microsecond, gateA.Start.Unit);
                gateA.Width.Value = UnitUtils.Convert(3, UnitType.Microsecond, gateA.Width.Unit);
                var ascanGate = layout.GetScansOfType<IAscan>().Single().LayoutGateCollection.Gates[GateID.A].Value;
                Assert.Equal(0.1788, ascanGate.RatioOfUltrasoundAxisStart, 4);
                Assert.Equal(0.0966, ascanGate.RatioOfUltrasoundAxisWidth, 4);
                var bscanGate = layout.GetScansOfType<IBScan>().Single().Gates.Single(gate => gate.Id == GateID.A).Segments[0];
                Assert.Equal(9, bscanGate.Start.Y, 4);
                Assert.Equal(12, bscanGate.End.Y, 4);

                // Back from setup, the layout shown again (the display's deferred Show) starts its
                // pipeline; so does a layout deactivated and activated again. An axial pipe chosen
                // in setup: every beam enters 15 mm round the pipe from the probe at index 0 and
                // runs away from the centre line, which keeps only its closing point.
                environment.StateMachine.GoToSetup();
                Assert.Equal(PipelineStatus.Deactivated, pipeline.Status);
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Axial, false, false);
                environment.StateMachine.StartAcquisition(true);
                layout = display.Layout.Selected.Value;
                layout.Show();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);
                Assert.Single(layout.GetScansOfType<IFormationScan>().Single().CenterLine.Segments[0]);
                layout.Deactivate();
                Assert.Equal(PipelineStatus.Deactivated, pipeline.Status);
                layout.Activate();
                Assert.True(layout.IsVisible);
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);

                // The readings follow the group chosen: the list chosen on the phased-array groups,
                // then the conventional group's own.
                var readings = environment.Controller.ReadingsSettings;
                var chosen = new[] { ReadingType.SoundPath, ReadingType.Depth, ReadingType.APercent, ReadingType.SelectedAngle, ReadingType.Material_Path };
                readings.ReadingsSetter.SetCurrentReadings(new[] { chosen, chosen });
                Assert.Equal(chosen, readings.SelectedReadings.Value.Select(reading => reading.Type).ToArray());
                var conventional = device.Groups.Single(g => g.GroupTechnology.Value == Minoza.Model.UltrasoundTechnology.Technology.ConventionalUltrasound);
                device.Groups.CurrentSelection.Value = conventional;
                Assert.Equal(conventional.Readings.ReadingSelection.Value.Select(reading => reading.Value).ToArray(), readings.SelectedReadings.Value.Select(reading => reading.Type).ToArray());

                // Paused with nothing recorded, the layout follows a group chosen in analysis too.
                environment.StateMachine.PauseOrResume();
                device.Groups.CurrentSelection.Value = second;
                Assert.All(display.Layout.Selected.Value.GetScansOfType<IScan>(), scan => Assert.Equal(second.ID, scan.GroupId));
                environment.StateMachine.PauseOrResume();
                device.Groups.CurrentSelection.Value = conventional;

                // Paused over a recorded cycle, in analysis, the scan is reviewed group by group:
                // the layout and the readings follow the second group chosen, as in acquisition.
                var dataGroups = Minoza.BusinessCore.Pipeline.Factory.FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new Minoza.DataLayerToolbox.RawCycleData.RawCycleDataBuilder(dataGroups).CreateRawCycle(0);
                var file = (Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, dataGroups, null);
                file.WriteAt(new Minoza.DataComponent.Position(0), cycle);
                environment.StateMachine.PauseOrResume();
                device.Groups.CurrentSelection.Value = second;
                Assert.All(display.Layout.Selected.Value.GetScansOfType<IScan>(), scan => Assert.Equal(second.ID, scan.GroupId));
                Assert.Equal(chosen, readings.SelectedReadings.Value.Select(reading => reading.Type).ToArray());
            }
        }

        [Fact]
        public void GroupsRemovedInAcquisitionGoEverywhereAndTheLayoutShowsARemainingGroup()
        {
            using (var environment = new ModelEnvironment())
            {
                // Four sectorial groups GR-1..GR-4 (ids 0..3) in acquisition, ABCS shown on GR-3.
                var device = environment.Controller.Devices.Items[0];
                for (int i = 0; i < 3; i++)
                    device.PhasedArrayTechnology.CreateGroup(Minoza.Model.UltrasoundTechnology.Technology.PhasedArrayUltrasound, device.Groups[0].SourceProbeAssembly.Value);
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.ABCS;
                LayoutUtils.ShowLayout(display.Layout.Selected.Value);
                device.Groups.CurrentSelection.Value = device.Groups[2];

                // GR-2 removed, then the current GR-3: each goes from the model, from BusinessCore
                // (the rest renumbered from 0) and from the Offline programming, and the layout runs
                // on GR-3, then on GR-1.
                var core = environment.Core.InternalDevices[0];
                var programming = (Minoza.BusinessCore.Programming.Offline.DataLayerConfiguration)core.GroupConfigurationParameter.DataProgramming.Configuration;
                foreach (var (removed, left, shown) in new[] { (1, "0@0 2@1 3@2", 2u), (1, "0@0 3@1", 0u) })
                {
                    device.Groups.Remove(device.Groups[removed]);
                    Assert.Equal(left, string.Join(" ", core.ContextGroups.Select(g => g.ID + "@" + g.GroupIdentifier.ProgrammingIndex)));
                    Assert.Equal(core.ContextGroups.Select(g => g.ID), device.Groups.Select(g => g.ID));
                    Assert.Equal(core.ContextGroups.Count, (int)programming.GetGroupQuantity());
                    Assert.Equal(PipelineStatus.Activated, environment.Core.DataPipeline.Status);
                    Assert.All(display.Layout.Selected.Value.GetScansOfType<IScan>(), scan => Assert.Equal(shown, scan.GroupId));
                }

                // A conventional group added to GR-1 and GR-4, MultiABS shown on it in multiple-group
                // mode; removed, MultiABS (a sectorial and a conventional group) is no longer offered and
                // gives way to the list's first, MultiAS: GR-1's A-scan, then the S-scans of GR-1 and GR-4.
                device.ConventionalTechnology.Connector.AddProbeAssembly().HasReceiver = true;
                display.LayoutGroupMode.Value = LayoutGroupMode.Multiple;
                display.LayoutId.Value = LayoutType.MultiABS;
                device.Groups.CurrentSelection.Value = device.Groups[2];
                device.Groups.Remove(device.Groups[2]);
                Assert.Equal(new[] { LayoutType.MultiAS, LayoutType.MultiABPA, LayoutType.MultiABSPA, LayoutType.MultiAC, LayoutType.MultiACS }, display.LayoutId.AvailableValues.ToArray());
                Assert.Equal(LayoutType.MultiAS, display.LayoutId.Value);
                Assert.Equal("AScan@0 SScan@0 SScan@3", string.Join(" ", display.Layout.Selected.Value.GetScansOfType<IScan>().Select(scan => scan.GetType().Name + "@" + scan.GroupId)));

                // The same with a TOFD group shown current in MultiABC: the layout gives way before the
                // group-change handler rebuilds it on GR-1 (it threw, AreaCount must be greater than 0).
                var tofd = device.ConventionalTechnology.CreateGroup(device.ConventionalTechnology.Connector.ProbeAssemblies.Last());
                tofd.FormationSettings.Conventional.Value.InspectionTechnique.Value = InspectionTechnique.Tofd;
                display.LayoutId.Value = LayoutType.MultiABC;
                device.Groups.CurrentSelection.Value = tofd;
                device.Groups.Remove(tofd);
                Assert.Equal(LayoutType.MultiAS, display.LayoutId.Value);
                Assert.Equal("AScan@0 SScan@0 SScan@3", string.Join(" ", display.Layout.Selected.Value.GetScansOfType<IScan>().Select(scan => scan.GetType().Name + "@" + scan.GroupId)));

                // GR-4 removed, GR-1 turned TFM on pulsers 0..15 and a second TFM group put on
                // 16..31: one capture on 0..31 that both share. The second copied and the copy
                // removed, the capture stays on 0..31 (was none left) and the setup saved then
                // loads back with both groups (was refused, KeyNotFoundException).
                device.Groups.Remove(device.Groups[1]);
                device.Groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                var probeAssembly = device.Groups[0].SourceProbeAssembly.Value;
                var secondTfmGroup = device.PhasedArrayTechnology.CreateGroup(Minoza.Model.UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound, probeAssembly);
                var (first, second) = (device.Groups[0].FormationSettings.TotalFocusingMethod.Value, secondTfmGroup.FormationSettings.TotalFocusingMethod.Value);
                (first.FirstPulser.Value, first.PulserAperture.Value, second.PulserAperture.Value, second.FirstPulser.Value) = (0, 16, 16, 16);
                device.Groups.Remove(device.PhasedArrayTechnology.CloneGroup(secondTfmGroup, probeAssembly));
                Func<string> captures = () => string.Join(" ", core.FullMatrixCaptureTechnology.Settings.Values.Select(fmc => fmc.Pulsers.Min() + ".." + fmc.Pulsers.Max()))
                    + "; " + string.Join(" ", core.ContextGroups.Cast<Minoza.BusinessCore.FullMatrixCapture.ITotalFocusingMethodContextGroup>().Select(g => g.FirstPulser.Value + ".." + g.LastPulser.Value));
                Assert.Equal("0..31; 0..15 16..31", captures());
                var folder = new StorageLocation(new StorageDevice(environment.Folder), "", AccessRights.ReadOnly, nameof(LocationTypes.File));
                environment.FileAccess.SaveSetup(folder, "Tfm" + Minoza.Model.File.FileExtensions.FreedomSetupExtension, false);
                Assert.Empty(environment.Controller.FileController.LoadSetup(folder, "Tfm" + Minoza.Model.File.FileExtensions.FreedomSetupExtension, false).OpenError);
                Assert.Equal("0..31; 0..15 16..31", captures());
            }
        }

        [Fact]
        public void ARectifiedConventionalGroupsBScanTakesTheAmplitudePaletteAndATofdOneTheRFPaletteAndItsHyperbolicCursor()
        {
            using (var environment = new ModelEnvironment())
            {
                // The conventional group alone, rectified (absolute), shown in the AB layout.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly().HasReceiver = true;
                device.Groups.Remove(device.Groups[0]);
                var group = device.Groups.Single();
                group.AmplitudeSettings.RectificationType.Value = RectificationType.Absolute;
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.AB;
                var layout = display.Layout.Selected.Value;
                LayoutUtils.ShowLayout(layout);
                var bscan = layout.GetScansOfType<IBScan>().Single();
                Assert.Equal(PaletteType.Amplitude, bscan.ActivePaletteType);
                Assert.True(bscan.AreEnabledGatesVisible.Value);

                // In TOFD the signal is signed: the RF palette, and no gates.
                group.FormationSettings.Conventional.Value.InspectionTechnique.Value = InspectionTechnique.Tofd;
                Assert.Equal(PaletteType.RF, bscan.ActivePaletteType);
                Assert.False(bscan.AreEnabledGatesVisible.Value);

                // Its wedge delay calibrated, cursors shown and the layout bound again to the TOFD
                // group (as entering acquisition does), the hyperbolic cursor goes through the
                // measure cursor's tip, 12 mm deep between probes 60 mm apart at 5890 m/s:
                // 2 sqrt(30² + 12²) / 5.89 = 10.9715 µs; a point a millimetre out to 40 % of the
                // separation, 48 (47 segments), the last at ±23 mm: 2 sqrt(30² + 12² + 23²) / 5.89 = 13.4673 µs.
                var separation = group.SourceProbeAssembly.Value.ProbeSeparation;
                separation.Value = UnitUtils.Convert(0.06, UnitType.Meter, separation.Unit);
                ((Minoza.Model.ITofdCalibrationReporter)((IInternalGroup)group).BusinessPhasedArrayConventionalGroup.CalibrationState).ReportWedgeDelayCalibrationSuccess(0);
                display.ShowCursor.Value = true;
                layout.Deactivate();
                layout.Activate();
                using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Ultrasound, group.ID))
                    cursors.Measure.Value = UnitUtils.Convert(2 * Math.Sqrt(0.03 * 0.03 + 0.012 * 0.012) / 5890, UnitType.Second, cursors.Measure.Unit);
                var segments = bscan.MeasureHyperbolicCursor.Segments;
                Assert.Equal(47, segments.Count);
                Assert.Equal(13.4673, segments[0].Start.Y, 4);
                Assert.Equal(10.9715, segments[23].Start.Y, 4);
            }
        }

        [Fact]
        public void ARasterCScanOfALinearFormationIsShownTurnedByTheReversedOptionAndPlaysTheCellOfItsDataCursor()
        {
            using (var environment = new ModelEnvironment())
            {
                // A linear formation (121 beams of 8 of the 128 elements) scanned in raster, both
                // encoders at 40 steps/mm, the patch from 10 mm in 2 mm cells, raster lines 12.1 mm apart.
                var inspection = (Minoza.Model.Inspection.Inspection)environment.Controller.Inspection;
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                group.FormationSettings.Type.Value = FormationType.Linear;
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.Raster;
                inspection.Encoders[new EncoderIdentifier(1)].Resolution.Value = 40;
                inspection.Encoders[new EncoderIdentifier(2)].Resolution.Value = 40;
                inspection.Patch.ScanStart.Value = 10;
                inspection.Patch.ScanResolution.Value = 2;
                inspection.Patch.IndexResolution.Value = 12.1;
                environment.StateMachine.StartAcquisition(true);
                // Paused into analysis and resumed, the index data cursor is first put at 0 mm of index
                // encoder plus the group's first-beam-to-zero index offset (in metres): its index start.
                environment.StateMachine.PauseOrResume();
                Assert.Equal(environment.Core.InternalDevices[0].ContextGroups[0].DataArea.IndexStart.Value, group.IndexDataCursor.Position.Value, 6);
                environment.StateMachine.PauseOrResume();
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.AC;
                var cscan = display.Layout.Selected.Value.GetScansOfType<ICScan>().Single();
                // Reversed (as the start has it), the index axis runs top to bottom; not reversed, bottom to top.
                Assert.True(display.IsCScanReversed.Value);
                Assert.Equal(Direction.TopToBottom, cscan.DisplayAxes.DataAxes[AxisType.VolumetricIndex].Direction);
                display.IsCScanReversed.Value = false;
                Assert.Equal(Direction.BottomToTop, cscan.DisplayAxes.DataAxes[AxisType.VolumetricIndex].Direction);

                // Three raster lines of five cycles, each its own samples, saved and opened in analysis.
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                var written = new Dictionary<(int, int), short[]>();
                for (int line = 0; line < 3; line++)
                    for (int position = 0; position < 5; position++)
                    {
                        RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(10 * line + position + 1));
                        written[(line, position)] = new short[cycle.AscanAmplitude16.TotalCount];
                        cycle.AscanAmplitude16.CopyTo(written[(line, position)]);
                        file.WriteAt(new Minoza.DataComponent.Position(position, line * groups[0].AscanCount, Minoza.DataComponent.PositionUnitType.PositionIndex), cycle);
                    }
                var files = environment.Controller.FileController;
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                files.SaveData(data, "Raster.odat");
                files.LoadData(data, "Raster.odat", false);
                display.Layout.Selected.Value.Show();
                var pipeline = ((Minoza.DataComponent.DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<Minoza.DataComponent.PipelineStandIn>().Single();

                // The data cursor at 14 mm and 16.1 mm past the group's index start: scan cell
                // (14 - 10) / 2 = 2; 161 index cells of 0.1 mm, raster lines of 121 cells (one a
                // beam, 12.1 mm): line 1. The C-scan's index data cursor is drawn there.
                double index = environment.Core.InternalDevices[0].ContextGroups[0].DataArea.IndexStart.Value + 16.1;
                group.IndexDataCursor.Position.Value = index;
                group.ScanDataCursor.Position.Value = 14;
                var indexCursor = cscan.TwoDimensionalCursors.Single(cursor => cursor.Usage == CursorUsage.Data && cursor.PositionSourceAxisType == AxisType.Index);
                Assert.Equal(index, indexCursor.Segments[0].Start.Y, 6);
                var played = new short[pipeline.PushedCycles.Last().AscanAmplitude16.TotalCount];
                pipeline.PushedCycles.Last().AscanAmplitude16.CopyTo(played);
                Assert.Equal(written[(1, 2)], played);

                // In calibration, where data cursors are dragged, the C-scan's index data cursor
                // dragged to 9.5 mm takes the group's index data cursor there.
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                cscan.MoveCursorAt(indexCursor, new System.Windows.Point(14, 9.5));
                Assert.Equal(9.5, group.IndexDataCursor.Position.Value, 6);
            }
        }

        [Fact]
        public void AnOpenedScanShownByALayoutNotYetActivatedIsReplayedWhole()
        {
            using (var environment = new ModelEnvironment())
            {
                // Five cells recorded, saved and opened: the layout, not activated, is shown and its
                // pipeline gets the five cells replayed, then the cell at the data cursor.
                environment.StateMachine.StartAcquisition(true);
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                for (int position = 0; position < 5; position++)
                    file.WriteAt(new Minoza.DataComponent.Position(position), cycle);
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                environment.Controller.FileController.SaveData(data, "Five.odat");
                environment.Controller.FileController.LoadData(data, "Five.odat", false);
                var layout = environment.Controller.DisplaySettings.Layout.Selected.Value;
                Assert.False(layout.IsActivated);
                layout.Show();
                var pipeline = ((Minoza.DataComponent.DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<Minoza.DataComponent.PipelineStandIn>().Single();
                Assert.Equal(6, pipeline.PushedCycles.Count);
            }
        }

        [Fact]
        public void ALinearRastersIndexAndLawMeetInAnalysis()
        {
            using (var environment = new ModelEnvironment())
            {
                // A linear formation (121 beams exiting 1 mm apart from 131.5 mm) in raster, both
                // encoders at 40 steps/mm, index cells of 0.1 mm, lines of 121 cells (12.1 mm),
                // paused into analysis.
                var inspection = (Minoza.Model.Inspection.Inspection)environment.Controller.Inspection;
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                group.FormationSettings.Type.Value = FormationType.Linear;
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.Raster;
                inspection.Encoders[new EncoderIdentifier(1)].Resolution.Value = 40;
                inspection.Encoders[new EncoderIdentifier(2)].Resolution.Value = 40;
                inspection.Patch.IndexResolution.Value = 12.1;
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.PauseOrResume();
                var selector = group.FormationSettings.Contexts.Value.ContextSelector;

                // 131.5 mm, the first exit, is law 0 of line 0; 147.6 mm is cell (147.6 - 131.5) / 0.1
                // = 161: law 161 - 121 = 40 of line 1, played at 121.
                inspection.IndexPosition.Value = 131.5;
                Assert.Equal(0, selector.SelectedContextID.Value);
                Assert.Equal(0, inspection.PlaybackIndexPosition.Value);
                inspection.IndexPosition.Value = 147.6;
                Assert.Equal(40, selector.SelectedContextID.Value);
                Assert.Equal(121, inspection.PlaybackIndexPosition.Value);
                // Law 40 chosen on line 1 puts the index at 131.5 + 40 x 0.1 + 12.1 = 147.6 mm.
                group.SelectContextById(0);
                group.SelectContextById(40);
                Assert.Equal(147.6, inspection.IndexPosition.Value, 6);
            }
        }

        [Fact]
        public void AOneLineCScanOfALinearFormationIsIndexedInMillimetresOverItsBeamsExits()
        {
            using (var environment = new ModelEnvironment())
            {
                // The 121 beams of 8 of the 128 elements exit 1 mm apart, from 131.5 to 251.5 mm
                // along the index: the C-scan's index axis spans their 1 mm cells, 131 to 252 mm,
                // in millimetres as its cursors are.
                var group = environment.Controller.Devices.Items[0].Groups[0];
                group.FormationSettings.Type.Value = FormationType.Linear;
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.AC;
                var cscan = display.Layout.Selected.Value.GetScansOfType<ICScan>().Single();
                var indexAxis = cscan.DisplayAxes.DataAxes[AxisType.VolumetricIndex];
                Assert.Equal(UnitType.Millimeter, indexAxis.ReferenceAxis.Start.Unit);
                Assert.Equal(131, indexAxis.ReferenceAxis.Start.Value, 6);
                Assert.Equal(252, indexAxis.ReferenceAxis.End.Value, 6);
                // Zoomed twice at a quarter pan, it shows 60.5 mm from
                // 131 + 0.25 · (121 - 60.5) = 146.125 mm.
                indexAxis.Zoom.SetZoomPan(2, 0.25);
                Assert.Equal(146.125, indexAxis.Zoom.ZoomStart.Value, 6);
                Assert.Equal(206.625, indexAxis.Zoom.ZoomEnd.Value, 6);
            }
        }

        [Fact]
        public void TheIndexAxesOfARasterSectorialScansCScanAndSScanZoomAsTheyAreDrawn()
        {
            using (var environment = new ModelEnvironment())
            {
                // Encoders at 12 and 8 steps/mm, raster lines of 15.5 mm over 0..31 mm, scanned from
                // 10 to 40 mm in 2 mm cells: the group's data area runs 0 to 46 mm along the index
                // in 0.5 mm cells.
                var inspection = (Minoza.Model.Inspection.Inspection)environment.Controller.Inspection;
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.Raster;
                inspection.Encoders[new EncoderIdentifier(1)].Resolution.Value = 12;
                inspection.Encoders[new EncoderIdentifier(2)].Resolution.Value = 8;
                inspection.Patch.ScanResolution.Value = 2;
                inspection.Patch.ScanStart.Value = 10;
                inspection.Patch.ScanEnd.Value = 40;
                inspection.Patch.IndexResolution.Value = 15.5;
                inspection.Patch.IndexStart.Value = 0;
                inspection.Patch.IndexEnd.Value = 31;
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.ABCS;
                var layout = display.Layout.Selected.Value;
                LayoutUtils.ShowLayout(layout);

                // The C-scan's index axis, -0.25 to 46.25 mm, zoomed twice at a quarter pan shows
                // 23.25 mm from -0.25 + 0.25 · (46.5 - 23.25) = 5.5625 mm.
                var cscanIndex = layout.GetScansOfType<ICScan>().Single().DisplayAxes.DataAxes[AxisType.VolumetricIndex];
                cscanIndex.Zoom.SetZoomPan(2, 0.25);
                Assert.Equal(5.5625, cscanIndex.Zoom.ZoomStart.Value, 6);
                Assert.Equal(28.8125, cscanIndex.Zoom.ZoomEnd.Value, 6);
                // The S-scan's, 143.5 to 195.1974 mm (51.6974 mm), the same way shows 25.8487 mm
                // from 143.5 + 0.25 · 25.8487 = 149.9622 mm.
                var sscanIndex = layout.GetScansOfType<IFormationScan>().Single().DisplayAxes.DataAxes[AxisType.Index];
                sscanIndex.Zoom.SetZoomPan(2, 0.25);
                Assert.Equal(149.9622, sscanIndex.Zoom.ZoomStart.Value, 4);
                Assert.Equal(175.8109, sscanIndex.Zoom.ZoomEnd.Value, 4);

                // TFM chosen and paused into analysis, the raster TFM top view's index axis, -0.045 to
                // 46.035 mm (46.08 mm), zoomed four times at half pan shows 11.52 mm from
                // -0.045 + 0.5 · (46.08 - 11.52) = 17.235 mm.
                environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                environment.StateMachine.PauseOrResume();
                display.LayoutId.Value = LayoutType.TFMTop;
                display.Layout.Selected.Value.Show();
                var topIndex = display.Layout.Selected.Value.GetScansOfType<ITotalFocusingMethodScrollingScan>().Single().DisplayAxes.DataAxes[AxisType.Index];
                topIndex.Zoom.SetZoomPan(4, 0.5);
                Assert.Equal(46.035, topIndex.ReferenceAxis.End.Value, 6);
                Assert.Equal(17.235, topIndex.Zoom.ZoomStart.Value, 6);
                Assert.Equal(28.755, topIndex.Zoom.ZoomEnd.Value, 6);
            }
        }

        [Fact]
        public void TheTfmViewsShowOverTheZoneAndTheScanIsSavedAfterThem()
        {
            byte[] saved;
            using (var environment = new ModelEnvironment())
            {
                // A 32-element, 0.6 mm pitch, 5 MHz array from the user catalog, TFM chosen in setup
                // over the default zone (1..25 mm across, 0.01..25 mm deep), which shows TFMEnd; a
                // one-line scan in 2 mm cells from 10 mm. The palettes a data file carries are applied.
                var setup = environment.Controller.ExtractFullSetup();
                var colors = new PaletteSetup { MainColors = { "000000", "ffffff" } };
                setup.Model.GeneralDisplay.PalettesSetup = new PalettesSetup { AmplitudePalettes = colors, PositionPalettes = colors, TofdPalettes = colors };
                environment.Controller.ApplySetup(setup);
                var catalog = environment.Controller.ProbeSources;
                var device = environment.Controller.Devices.Items[0];
                var group = device.Groups[0];
                var key = new ProbeKey(ProbeKeyType.Probe, "Test", "L32", "1", "", "", ProbeConfigurationType.SingleLinearArray);
                var transducer = catalog.ProbeFactory.CreateEditable(key);
                transducer.MultiElementTransducer.PrimaryAxis.ElementQuantity.Value = 32;
                transducer.MultiElementTransducer.PrimaryAxis.ElementLength.Value = 0.6;
                transducer.MultiElementTransducer.ProbeFrequency.Value = 5;
                catalog.UserSource.Add(transducer);
                group.SourceProbeAssembly.Value.Pulser.ConfiguredTransducer.Value = catalog.UserSource[key];
                group.FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                environment.Controller.Inspection.Patch.ScanStart.Value = 10;
                environment.Controller.Inspection.Patch.ScanResolution.Value = 2;
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.Layout.Selected.Value.Show();
                using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.VolumetricDepth, group.ID))
                {
                    cursors.Reference.Value = 5;
                    cursors.Measure.Value = 12;
                }

                // In acquisition the top view takes the TFM amplitude palette (delay and sum), the side
                // view spans the zone's depth with the depth cursors at 5 and 12 mm, and so does the
                // TFM A-scan.
                TScan Show<TScan>(LayoutType type)
                {
                    display.LayoutId.Value = type;
                    display.Layout.Selected.Value.Show();
                    return display.Layout.Selected.Value.GetScansOfType<TScan>().Single();
                }
                double[] Depths(IScan scan, Orientation orientation)
                {
                    var depth = scan.DisplayAxes.DataAxes[AxisType.VolumetricDepth].ReferenceAxis;
                    var cursors = scan.Cursors.Where(cursor => cursor.LineOrientation == orientation).Select(cursor => cursor.Value.Value).OrderBy(mm => mm);
                    return new[] { depth.Start.Value, depth.End.Value }.Concat(cursors).Select(mm => Math.Round(mm, 6)).ToArray();
                }
                var top = Show<ITotalFocusingMethodScrollingScan>(LayoutType.TFMTop);
                Assert.Equal(PaletteType.TFMAmplitude, top.ActivePaletteType);
                Assert.Equal(PaletteType.TFMAmplitude, top.DisplayAxes.PaletteAxes.Keys.Single());
                Assert.Equal(new[] { 0.01, 25, 5, 12 }, Depths(Show<ITotalFocusingMethodScrollingScan>(LayoutType.TFMSide), Orientation.Horizontal));
                Assert.Equal(new[] { 0.01, 25, 5, 12 }, Depths(Show<ITFMAscan>(LayoutType.TFMAEnd), Orientation.Vertical));

                // Back on TFMEnd, positions 0..5 recorded and saved: the file is written and analysis
                // entered (the end view bound in setup and let go in acquisition kept its handler,
                // which threw on entering analysis).
                Show<ITotalFocusingMethodEndScan>(LayoutType.TFMEnd);
                var groups = FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                var file = (OdatFile)environment.FileAccess.RawCycleFile;
                file.Initialize(cycle, groups, null);
                for (int position = 0; position < 6; position++)
                {
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(position + 1));
                    file.WriteAt(new Minoza.DataComponent.Position(position), cycle);
                }
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                environment.Controller.FileController.SaveData(data, "Tfm.odat");
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data.FullPath, "Tfm.odat")));
                Assert.Equal(Minoza.Model.State.Analysis, environment.StateMachine.CurrentState);
                saved = System.IO.File.ReadAllBytes(System.IO.Path.Combine(data.FullPath, "Tfm.odat"));
            }

            // Opened on a fresh instrument (sectorial, layout A), which the load turns to TFM and
            // TFMEnd, and shown: played through (PlayAll, then PlayAt at the data cursor, at 0 mm
            // before the scan's first cell at 10 mm, so no cycle), its 6 cycles handed to the engine.
            using (var environment = new ModelEnvironment())
            {
                var data = new StorageLocation(new StorageDevice(environment.Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File));
                System.IO.Directory.CreateDirectory(data.FullPath);
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(data.FullPath, "Tfm.odat"), saved);
                environment.StateMachine.StartAcquisition(true);
                Assert.Empty(environment.Controller.FileController.LoadData(data, "Tfm.odat", false).OpenError);
                var tracked = new List<Minoza.Model.Playback.PlaybackType>();
                ((Minoza.Model.Playback.PlaybackCommandManager)environment.Controller.Devices.Items[0].DebugMenuPlaybackCommand).PlayBackTracker += played => tracked.Add(played.PlaybackType);
                environment.Controller.DisplaySettings.Layout.Selected.Value.Show();
                Assert.Equal(new[] { Minoza.Model.Playback.PlaybackType.PlayAll, Minoza.Model.Playback.PlaybackType.PlayAt }, tracked.ToArray());
                var pipeline = ((Minoza.DataComponent.DataComponentStandIn)((IInternalDataPipeline)environment.Core.DataPipeline).DataComponent).Pipelines.Cast<Minoza.DataComponent.PipelineStandIn>().Single();
                Assert.Equal(6, pipeline.PushedCycles.Count);
            }
        }

        [Fact]
        public void TheScanPlanOfAWelded20MillimetrePlateSpansThePlateWithAFivePercentMargin()
        {
            using (var environment = new ModelEnvironment())
            {
                var specimen = environment.Controller.Specimen;
                specimen.Plate.Thickness.Value = 20;
                // A shown scan plan follows a unit switch: every ruler labelled Inch at its mm
                // value / 25.4, and its mm values again back in metric.
                void FollowsTheUnitSystem(ILayout shown, params (AxisType, double, double)[] rulers)
                {
                    var rulerAxes = shown.GetScansOfType<IScanPlan>().Single().DisplayAxes.DataAxes;
                    (UnitType, double, double) Ruler(AxisType type) => (rulerAxes[type].ReferenceAxis.Start.Unit,
                        Math.Round(rulerAxes[type].ReferenceAxis.Start.Value, 4), Math.Round(rulerAxes[type].ReferenceAxis.End.Value, 4));
                    try
                    {
                        Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                        foreach (var (type, start, end) in rulers)
                            Assert.Equal((UnitType.Inch, Math.Round(start / 25.4, 4), Math.Round(end / 25.4, 4)), Ruler(type));
                    }
                    finally
                    {
                        Minoza.Model.Tool.Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                    }
                    foreach (var (type, start, end) in rulers)
                        Assert.Equal((UnitType.Millimeter, start, end), Ruler(type));
                }

                // Without a weld the probe-and-wedge scene frames 30 mm around the plate, its
                // 20 mm below, with a 5 % margin: scan 0..60 as -3..63, depth -30..50 as -34..54.
                var probeAndWedge = environment.Controller.ScanPlanLayouts.CreateLayout(SceneType.ProbeAndWedge);
                probeAndWedge.Activate(true, true, true, SceneType.ProbeAndWedge);
                FollowsTheUnitSystem(probeAndWedge, (AxisType.Scan, -3, 63), (AxisType.ScanPlanVolumetricDepth, -34, 54));
                // In TFM the focal-law scene adds the default zone (1..25 mm across, 0.01..25 mm
                // deep), inside that box; its End view, 800 x 400 pixels, spans the index over twice
                // the depth's 88 mm: -58..118 mm (the zone's mm were read as inches).
                environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                var focalLaw = environment.Controller.ScanPlanLayouts.CreateLayout(SceneType.FocalLaw);
                focalLaw.Activate(true, true, true, SceneType.FocalLaw);
                focalLaw.Tree.ScanNodes.Single().Width.RealSizePixels.Value = 800;
                focalLaw.Tree.ScanNodes.Single().Height.RealSizePixels.Value = 400;
                FollowsTheUnitSystem(focalLaw, (AxisType.Index, -58, 118), (AxisType.ScanPlanVolumetricDepth, -34, 54));

                specimen.SetSpecimenType(PartType.Plate, ScanOrientation.Axial, true, false);

                var layout = environment.Controller.ScanPlanLayouts.CreateLayout(SceneType.PartAndWeld);
                layout.Activate(true, true, true, SceneType.PartAndWeld);

                // The default plate is 300 mm long and 300 mm wide, centred on the index axis;
                // each axis grows by 5 % of its extent on both sides.
                var axes = layout.GetScansOfType<IScanPlan>().Single().DisplayAxes.DataAxes;
                Assert.Equal(-15, axes[AxisType.Scan].ReferenceAxis.Start.Value, 6);
                Assert.Equal(315, axes[AxisType.Scan].ReferenceAxis.End.Value, 6);
                Assert.Equal(-165, axes[AxisType.Index].ReferenceAxis.Start.Value, 6);
                Assert.Equal(165, axes[AxisType.Index].ReferenceAxis.End.Value, 6);
                Assert.Equal(-1, axes[AxisType.ScanPlanVolumetricDepth].ReferenceAxis.Start.Value, 6);
                Assert.Equal(21, axes[AxisType.ScanPlanVolumetricDepth].ReferenceAxis.End.Value, 6);

                // The focal-law scene shows with its TFM-aim palette axis.
                layout = environment.Controller.ScanPlanLayouts.CreateLayout(SceneType.FocalLaw);
                layout.Activate(true, true, true, SceneType.FocalLaw);
                var aim = layout.GetScansOfType<IScanPlan>().Single().DisplayAxes.PaletteAxes[PaletteType.TFMAim];
                Assert.Equal(AxisType.Ultrasound, aim.ReferenceAxis.Type);
                // The aim's amplitude map runs from -15 dB over 15 dB, to 0 dB.
                Assert.Equal((UnitType.Decibel, -15.0, 0.0), (aim.ReferenceAxis.Start.Unit, aim.ReferenceAxis.Start.Value, aim.ReferenceAxis.End.Value));
                // Its End view frames the weld zone's 30 mm either side along the scan with the 5 %
                // margin: -33..33 mm.
                FollowsTheUnitSystem(layout, (AxisType.Scan, -33, 33));

                // An axial pipe, OD 160 mm, wall 12 mm, first shown: 30 mm round it without a weld,
                // depth -30..42, with the probe's origin and wedge, 0 and 160 mm before the pipe's
                // shift of -2R: -30..160 with the 5 % margin, -39.5..169.5, shown -199.5..9.5 mm.
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Axial, false, false);
                specimen.Pipe.OuterDiameter.Value = 160;
                specimen.Pipe.Thickness.Value = 12;
                layout = environment.Controller.ScanPlanLayouts.CreateLayout(SceneType.ProbeAndWedge);
                layout.Activate(true, true, true, SceneType.ProbeAndWedge);
                var depth = layout.GetScansOfType<IScanPlan>().Single().DisplayAxes.DataAxes[AxisType.ScanPlanVolumetricDepth].ReferenceAxis;
                Assert.Equal(-199.5, depth.Start.Value, 6);
                Assert.Equal(9.5, depth.End.Value, 6);
            }
        }

        [Fact]
        public void TheRayTracingOfTheSectorialBeamAt45DegreesSkipsAt50MillimetresInTheDefault25MillimetrePlate()
        {
            using (var environment = new ModelEnvironment())
            {
                var sectorial = environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Sectorial.Value;
                Assert.Equal(40.0, sectorial.FirstBeamAngle.Value, 6);
                Assert.Equal(1.0, sectorial.BeamAngleStep.Value, 6);
                // The legs are drawn as far as the longest A-scan end: the default 33.96 µs window
                // reaches 69.7 mm of path, short of the 2 × 25 / cos 45° = 70.7 mm of both legs; a
                // 50 mm window reaches past them.
                environment.Controller.Devices.Items[0].Groups[0].AScanRange.Value = 50;

                var legs = sectorial.RayTracing.Lines[5];
                Assert.Equal(2, legs.Count);
                Assert.Equal(25.0, legs[0].End.Depth, 4);
                Assert.Equal(0.0, legs[1].End.Depth, 4);
                // The default probe is skewed 90°: its in-plane beams run along the index axis.
                Assert.Equal(50.0, Math.Abs(legs[1].End.Index - legs[0].Start.Index), 4);
                Assert.Equal(legs[0].Start.Scan, legs[1].End.Scan, 4);

                // A circumferential pipe, OD 160 mm, wall 12 mm, the probe at scan 30, index 10 mm:
                // the scan axis wraps round the pipe, so the 40° beam enters 30 / 80 = 0.375 rad
                // round it, at (80 sin 0.375, exit point, 80 - 80 cos 0.375) = (29.302, ., 5.559) mm,
                // and meets the bore 12 mm further in along that radius, 12 tan 40° = 10.069 mm on.
                var specimen = environment.Controller.Specimen;
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Circumferential, false, false);
                specimen.Pipe.OuterDiameter.Value = 160;
                specimen.Pipe.Thickness.Value = 12;
                var mechanical = environment.Controller.Devices.Items[0].Groups[0].SourceProbeAssembly.Value.MechanicalSettings;
                mechanical.ScanOffset.Value = 30;
                mechanical.IndexOffset.Value = 10;
                var context = ((IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First()).Contexts[0];
                double exitPoint = Math.Round(1000 * context.BeamPositioning.IndexOffsetRelativeToUniverse, 3);
                var leg = sectorial.RayTracing.Lines[0][0];
                Assert.Equal(new[] { 29.302, exitPoint, 5.559 }, new[] { leg.Start.Scan, leg.Start.Index, leg.Start.Depth }.Select(mm => Math.Round(mm, 3)));
                Assert.Equal(new[] { 24.907, exitPoint + 10.069, 16.725 }, new[] { leg.End.Scan, leg.End.Index, leg.End.Depth }.Select(mm => Math.Round(mm, 3)));
                // On an axial pipe the index axis wraps instead: the beam enters on the outer wall,
                // 80 mm from the axis (y 0, z 80), and meets the 68 mm bore after
                // 80 cos 40° - sqrt(68² - 80² sin² 40°) = 61.284 - 44.494 = 16.790 mm.
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Axial, false, false);
                leg = sectorial.RayTracing.Lines[0][0];
                Assert.Equal(80, Math.Sqrt(Math.Pow(leg.Start.Index, 2) + Math.Pow(leg.Start.Depth - 80, 2)), 3);
                Assert.Equal(16.790, Math.Sqrt(Math.Pow(leg.End.Scan - leg.Start.Scan, 2) + Math.Pow(leg.End.Index - leg.Start.Index, 2) + Math.Pow(leg.End.Depth - leg.Start.Depth, 2)), 3);
            }
        }

        [Fact]
        public void APercentageModeTypedInSetupHoldsTheGatesAtTheLevelShown()
        {
            using (var environment = new ModelEnvironment())
            {
                // Gate A shown at 60 % is held at 60 × 100 / 200 = 30 at 200 %, and at
                // 60 × 100 / 100 = 60 on each beam once 100 % is typed in setup.
                var gateA = GateHelper.GetGate(environment.Controller.Devices.Items[0].Groups[0], GateID.A);
                gateA.Threshold.Value = 60;
                environment.Controller.DisplaySettings.PercentageMode.Value = 100;
                Assert.Equal(60, gateA.Threshold.Value, 6);
                var beams = ((IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First()).Contexts;
                Assert.All(beams, context => Assert.Equal(60, context.Gates.Single(gate => gate.ID == 1).Threshold.Value, 6));
            }
        }

        [Fact]
        public void TheDistancePaletteShowsTheThicknessLimitsInMillimetresAndKeepsItsStartNoFurtherThanItsEnd()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var palette = environment.Controller.Devices.Items[0].Groups[0].PalettesState;
                // The default group's thickness limits, 3.75 and 15.75 mm; an end 8 mm past the
                // start is a range of 8 mm; a range of 5 mm ends at 8.75 mm, where a start typed past it stops.
                Assert.Equal(new[] { 3.75, 15.75 }, new[] { palette.DistancePaletteStart.Value, palette.DistancePaletteEnd.Value }.Select(mm => Math.Round(mm, 6)));
                palette.DistancePaletteEnd.Value = 3.75 + 8;
                Assert.Equal(8, palette.DistancePaletteRange.Value, 6);
                palette.DistancePaletteRange.Value = 5;
                palette.DistancePaletteStart.Value = 20;
                Assert.Equal(new[] { 8.75, 8.75 }, new[] { palette.DistancePaletteEnd.Value, palette.DistancePaletteStart.Value }.Select(mm => Math.Round(mm, 6)));
            }
        }

        [Fact]
        public void APaletteChoiceAppliedFromTheSetupIsExtractedAgain()
        {
            int changes = 0;
            var palettes = new Palettes(() => changes++);
            var setup = new PalettesSetup();
            setup.AmplitudePalettes.MainColors = new List<string> { "ff8000", "0000ff" };

            palettes.ApplySetup(setup);
            var extracted = palettes.ExtractSetup();

            Assert.Equal(8, changes);
            Assert.Equal(new[] { "ff8000", "0000ff" }, extracted.AmplitudePalettes.MainColors);
            Assert.Equal(new[] { "000000", "ffffff", "808080" }, extracted.AmplitudePalettes.SpecialColors);
            Assert.Empty(extracted.PositionPalettes.MainColors);
        }

        [Fact]
        public void TheMergedBScanSoundPathAxisTakesTheInchWhenTheUnitsTurnImperial()
        {
            using (var environment = new ModelEnvironment())
            using (var axis = new SoundPathDistanceAxis(Units.Instance.DistanceUnitType))
            {
                var businessGroup = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                axis.BindToConfiguration(businessGroup.AScanWindow, businessGroup.Velocity.TotalVelocity);
                Assert.Equal(UnitType.Millimeter, axis.UncorrectedAScanStart.Unit);
                try
                {
                    // The converted numbers are inches, and so is their unit (stayed mm).
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    Assert.Equal(UnitType.Inch, axis.UncorrectedAScanStart.Unit);
                    Assert.Equal(UnitType.Inch, axis.UncorrectedAScanRange.Unit);
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
            }
        }
    }
}
