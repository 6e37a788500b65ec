using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class GateAndCurveTests
    {
        [Fact]
        public void GateBEnabledThroughTheHelperTakesAStartAndWidthAndTheIndexAxisZooms()
        {
            using (var environment = new ModelEnvironment())
            {
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var gateA = GateHelper.GetGate(group, GateID.A);
                var gateB = GateHelper.GetGate(group, GateID.B);
                Assert.True(gateA.IsEnabled.Value);
                Assert.False(gateB.IsEnabled.Value);
                Assert.True(gateB.Start.IsReadOnly);
                Assert.True(GateHelper.IsAnyGateEnabledOnGroup(group));

                // A gate enabled later takes its start and width.
                gateB.IsEnabled.Value = true;
                Assert.False(gateB.Start.IsReadOnly);
                gateB.Start.Value = 12;
                gateB.Width.Value = 6;
                // Programmed in whole tenths of a nanosecond (9.6697 and 4.8348 µs below), they read
                // back as 12.00002 and 5.99995 mm.
                Assert.Equal(12, gateB.Start.Value, 3);
                Assert.Equal(6, gateB.Width.Value, 3);
                // Shown in true depth, the gate is the depth BusinessCore's gate window holds.
                var businessGroup = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                var businessGateB = businessGroup.Contexts[0].Gates.First(gate => gate.ID == (uint)GateID.B);
                Assert.Equal(12, businessGateB.CscanWindow.StartInDepth.Value, 3);
                Assert.Equal(6, businessGateB.CscanWindow.RangeInDepth.Value, 3);
                // In time, the round trip on the first beam (40°, 3,240 m/s): 2 x 12 mm / (3.24 mm/us
                // x cos 40°) = 9.66968 us and 2 x 6 mm / (3.24 mm/us x cos 40°) = 4.83484 us, in
                // tenths of a nanosecond.
                Assert.Equal(96697, businessGateB.CscanWindow.StartInTime.Value, 0);
                Assert.Equal(48348, businessGateB.CscanWindow.RangeInTime.Value, 0);
                // Drawn over the beams, the gate lies from 12 to 18 mm deep and reaches depth x tan 40°
                // (10.069 and 15.104 mm) past the beam's exit point.
                var formation = (FormationPhasedArrayConventionalBase)((IInternalGroup)group).InternalFormationSettings.GetInternalUltrasoundFormation();
                var overlay = ((IContextGatePositioningProvider)formation.AngleCorrectedBeamFormationPositioningProvider).GetContextGatePositions(0, (int)GateID.B).Single();
                double exitPoint = 1000 * businessGroup.Contexts[0].BeamPositioning.IndexOffsetRelativeToUniverse;
                Assert.Equal(12, overlay.Start.Y, 3);
                Assert.Equal(18, overlay.End.Y, 3);
                Assert.Equal(exitPoint + 10.069, overlay.Start.X, 3);
                Assert.Equal(exitPoint + 15.104, overlay.End.X, 3);
                // Shown in half path or full path, the 40° beam still counts: 14 mm of half path is
                // 14 × cos 40° = 10.7246 mm deep, programmed as 2 × 14 / 3.24 = 8.64198 µs, 8.6420 µs,
                // 10.72465 mm deep; 9 µs of full path at 3240 m/s is
                // 9 × 3.24 / 2 = 14.58 mm of half path, 11.1689 mm deep.
                group.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.HalfPath;
                gateB.Start.Value = 14;
                Assert.Equal(10.72465, businessGateB.CscanWindow.StartInDepth.Value, 5);
                group.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.FullPath;
                gateB.Start.Value = 9;
                Assert.Equal(11.1689, businessGateB.CscanWindow.StartInDepth.Value, 4);
                // A sound-path gate is programmed in time, in tenths of a nanosecond:
                // 9 µs is 90,000, 14 mm of half path 2 × 14 / 3.24 = 8.64198 µs, 12 mm deep 9.66968 µs.
                gateB.ConfigurationType.Value = GateConfigurationType.SoundPath;
                Assert.Equal(90000, businessGateB.CscanWindow.StartInTime.Value, 0);
                Assert.Equal(9, gateB.Start.Value, 6);
                group.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.HalfPath;
                gateB.Start.Value = 14;
                Assert.Equal(86420, businessGateB.CscanWindow.StartInTime.Value, 0);
                group.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.TrueDepth;
                gateB.Start.Value = 12;
                Assert.Equal(96697, businessGateB.CscanWindow.StartInTime.Value, 0);
                Assert.Equal(12, gateB.Start.Value, 3);
                gateB.IsEnabled.Value = false;
                Assert.True(gateB.Start.IsReadOnly);

                var zoomCommand = ((IInternalDevice)environment.Controller.Devices.Items[0]).NoPlaybackZoomCommand;
                var zoomPan = ((IInternalGroup)group).Zooms.GetZoomPan(AxisType.Ultrasound);
                zoomCommand.SetZoomAndPan(ZoomPanIdentifier.Create(group.ID, AxisType.Ultrasound), 2, 0.25);
                Assert.Equal(2, zoomPan.ZoomFactor, 6);
                Assert.Equal(0.25, zoomPan.PanFactor.Value, 6);
                Assert.True(zoomPan.IsZoomed());
                zoomCommand.ResetZoomAndPan(ZoomPanIdentifier.Create(group.ID, AxisType.Ultrasound));
                Assert.False(zoomPan.IsZoomed());

                // The A-scan's ultrasound axis in true depth is scaled on the beam formation's depth:
                // the first zoom asked of it after a reset is kept, as the same zoom asked again is.
                var ultrasoundFormation = group.FormationSettings.UltrasoundFormation.Value;
                var ascanAxis = new Axis(AxisType.Ultrasound, UnitType.Millimeter);
                ascanAxis.BindAll(ultrasoundFormation.AScanWindow.Start, ultrasoundFormation.AScanWindow.Range);
                using (var axisZoom = new ScalableAxisZoom(ascanAxis, ultrasoundFormation.AngleCorrectedBeamFormationPositioningProvider.VerticalAxis, zoomPan,
                    ZoomPanIdentifier.Create(group.ID, AxisType.Ultrasound), zoomCommand))
                {
                    for (int time = 0; time < 2; time++)
                    {
                        axisZoom.SetZoomPan(2, 0.25);
                        Assert.Equal(2, axisZoom.ZoomFactor, 6);
                        Assert.Equal(0.25, axisZoom.PanFactor.Value, 6);
                        Assert.True(zoomPan.IsZoomed());
                        axisZoom.Reset();
                        Assert.False(zoomPan.IsZoomed());
                    }
                }
            }
        }

        [Fact]
        public void GateSynchronizationChoicesFollowAGateSwitchedOnOrOff()
        {
            using (var environment = new ModelEnvironment())
            {
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var gateA = GateHelper.GetGate(group, GateID.A);
                var gateB = GateHelper.GetGate(group, GateID.B);
                // Gate I switched on: gate A may follow its crossing, gate B that and gate A's peak.
                GateHelper.GetGate(group, GateID.I).IsEnabled.Value = true;
                gateB.IsEnabled.Value = true;
                Assert.Equal(new[] { GateSynchronizationType.Pulse, GateSynchronizationType.GateICrossing }, gateA.SynchronizationType.AvailableValues.ToArray());
                Assert.Equal(new[] { GateSynchronizationType.Pulse, GateSynchronizationType.GateICrossing, GateSynchronizationType.GateAPeak }, gateB.SynchronizationType.AvailableValues.ToArray());
                // Gate A switched off: gate B no longer offers it.
                gateA.IsEnabled.Value = false;
                Assert.Equal(new[] { GateSynchronizationType.Pulse, GateSynchronizationType.GateICrossing }, gateB.SynchronizationType.AvailableValues.ToArray());
                // The group in LinearAtZero, its gates built again with gate I on: gate A offers gate
                // I's crossing and takes it (was [Pulse], read-only). The A-scan and gate A on gate I,
                // 10 mm deep, the aperture 8 -> 7 gives 128 - 7 + 1 = 122 laws, each with gate A on
                // gate I at 2 × 10 / 3.24 = 6.1728 µs (was 'Current value is delegated and is not
                // included in the available items'). The setup applied again keeps gate A on gate
                // I, and it can be taken back to the pulse.
                gateA.IsEnabled.Value = true;
                group.FormationSettings.Type.Value = FormationType.LinearAtZero;
                gateA = GateHelper.GetGate(group, GateID.A);
                Assert.Equal(new[] { GateSynchronizationType.Pulse, GateSynchronizationType.GateICrossing }, gateA.SynchronizationType.AvailableValues.ToArray());
                Assert.False(gateA.SynchronizationType.IsReadOnly);
                group.AScanSynchronization.Value = AScanSynchronizationType.GateICrossing;
                gateA.SynchronizationType.Value = GateSynchronizationType.GateICrossing;
                gateA.Start.Value = 10;
                group.FormationSettings.Linear.Value.ElementAperture.Value = 7;
                var laws = ((IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First()).Contexts;
                Assert.Equal(122, laws.Count);
                Assert.All(laws.Select(law => law.Gates.Single(gate => gate.ID == 1)), gate => Assert.Equal(((uint?)0, 61728.0), (gate.SynchronizationSource.Value.GateId, gate.CscanWindow.StartInTime.Value)));
                environment.Controller.ApplySetup(environment.Controller.ExtractFullSetup());
                gateA = GateHelper.GetGate(environment.Controller.Devices.Items[0].Groups[0], GateID.A);
                Assert.Equal(GateSynchronizationType.GateICrossing, gateA.SynchronizationType.Value);
                gateA.SynchronizationType.Value = GateSynchronizationType.Pulse;
                Assert.Equal(GateSynchronizationType.Pulse, gateA.SynchronizationType.Value);
            }
        }

        private sealed class GateWindow : Minoza.BusinessCore.Data.IGateWindow
        {
            public ushort GateId { get; set; }
            public int GroupDataId { get; set; }
            public float GateStart { get; set; }
            public float GateRange { get; set; }
            public float GateEnd { get; set; }
            public float AbsoluteGateStart { get; set; }
            public float AbsoluteGateRange { get; set; }
        }

        [Fact]
        public void AnAScanCyclesGatesFirstBuiltOnGateICrossingAreSynchronizedOnIt()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = Minoza.Model.Display.LayoutType.ABCS;
                Minoza.Model.Layout.Utils.LayoutUtils.ShowLayout(display.Layout.Selected.Value);
                var gates = display.Layout.Selected.Value.GetScansOfType<Minoza.Model.Layout.Scans.IAscan>().Single().LayoutGateCollection;
                // Gate A's window on a new cycle asked for gate I's crossing: gate A follows it (was the pulse).
                var cycle = new Minoza.Model.Layout.Data.AScanCycleNormal(1);
                cycle.InitializeGates(gates, new[] { new GateWindow { GateId = (ushort)GateID.A } }, true);
                Assert.Equal(AScanSynchronizationType.GateICrossing, cycle.Gates[(int)GateID.A].AscanSynchronizationType);
            }
        }

        [Fact]
        public void AGateSwitchedOffTakesItsMarkersOffTheAScanAxes()
        {
            using (var environment = new ModelEnvironment())
            {
                // Gates A and B on, the A-scan marks each one's start and end, and its threshold.
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var gateB = GateHelper.GetGate(group, GateID.B);
                gateB.IsEnabled.Value = true;
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = Minoza.Model.Display.LayoutType.ABCS;
                Minoza.Model.Layout.Utils.LayoutUtils.ShowLayout(display.Layout.Selected.Value);
                var axes = display.Layout.Selected.Value.GetScansOfType<Minoza.Model.Layout.Scans.IAscan>().Single().DisplayAxes.DataAxes;
                Func<AxisType, int> markers = type => axes[type].Elements[0].Indicators.Count;
                Assert.Equal((4, 2), (markers(AxisType.Ultrasound), markers(AxisType.Amplitude)));
                // Gate B switched off, only gate A's markers stay (were all kept).
                gateB.IsEnabled.Value = false;
                Assert.Equal((2, 1), (markers(AxisType.Ultrasound), markers(AxisType.Amplitude)));
            }
        }

        [Fact]
        public void TcgPointsAt10And20MicrosecondsStayOrderedARefusedPointIsRefusedAndEachAcceptedCurveShowsInTheContextView()
        {
            using (var environment = new ModelEnvironment())
            {
                var device = environment.Core.Devices.Items[0];
                var group = (IPhasedArrayConventionalContextGroup)device.ContextGroups.First();
                var context = group.Contexts[0];
                var timeCorrectedGain = device.PhasedArrayTechnology.TimeCorrectedGain;
                // Point gains from 0 to 40 dB, as BusinessCore's own TCG test asks of the editor.
                var factory = timeCorrectedGain.CreateFactory(new TimeCorrectedGainCapabilities(0, 0, 40, 0, 80, 32, 40e9, 30e-9, false, false));
                // The model edits in microseconds what BusinessCore keeps in seconds.
                var microseconds = new UnitConverter<double>(UnitType.Microsecond, UnitType.Second);

                var businessEditor = factory.CreateEditor(context.TimeCorrectedGainCurve.Value, group.ID, context.ID, 0);
                var editor = new TcgEditor(1);
                editor.InitializeContextSource(businessEditor, microseconds);
                // Added out of order, the points come out ordered.
                editor.Add(20, 12);
                editor.Add(10, 6);
                editor.UpdateOrder();
                Assert.Equal(new[] { 0.0, 10.0, 20.0 }, editor.Points.Select(p => Math.Round(p.Position.Value, 6)).ToArray());
                Assert.Equal(new[] { 0.0, 6.0, 12.0 }, editor.Points.Select(p => Math.Round(p.Value.Value, 6)).ToArray());
                // A point before the start of time is refused by the business editor.
                Assert.Throws<ArgumentException>(() => editor.Add(-1, 6));
                Assert.Equal(3, editor.Points.Count);
                editor.RemovePoint(new List<int> { 1 });
                Assert.Equal(new[] { 0.0, 20.0 }, editor.Points.Select(p => Math.Round(p.Position.Value, 6)).ToArray());

                var curve = new TimeCorrectedGainCurve(1);
                curve.InitializeContextSource(factory.CreateEditor(context.TimeCorrectedGainCurve.Value, group.ID, context.ID, 0), microseconds);
                curve.Add(20, 12);
                curve.Add(10, 6);
                curve.UpdateOrder();
                Assert.Equal(new[] { 0.0, 10.0, 20.0 }, curve.Select(p => Math.Round(p.Position.Value, 6)).ToArray());
                Assert.Equal(new[] { 0.0, 6.0, 12.0 }, curve.Select(p => Math.Round(p.Value.Value, 6)).ToArray());
                Assert.Throws<ArgumentException>(() => curve.Add(-1, 6));
                curve.RemovePoint(new List<int> { 2 });
                Assert.Equal(new[] { 0.0, 10.0 }, curve.Select(p => Math.Round(p.Position.Value, 6)).ToArray());

                // Accepted on the context, the curve shows in the model's TCG view in true depth: on
                // the 40° beam at 3240 m/s, 20 µs is 20 × 3.24 / 2 × cos 40° = 24.820 mm. Edited
                // further and accepted again, the view follows: 10 µs is 12.410 mm.
                var view = environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Contexts.Value[0].TimeCorrectedGainCurve;
                context.TimeCorrectedGainCurve.Value = businessEditor.Curve;
                Assert.Equal(new[] { 0.0, 24.820 }, view.Points.Select(p => Math.Round(p.Position, 3)).ToArray());
                editor.Add(10, 6);
                editor.UpdateOrder();
                context.TimeCorrectedGainCurve.Value = businessEditor.Curve;
                Assert.Equal(new[] { 0.0, 12.410, 24.820 }, view.Points.Select(p => Math.Round(p.Position, 3)).ToArray());
                Assert.Equal(new[] { 0.0, 6.0, 12.0 }, view.Points.Select(p => Math.Round(p.Value, 6)).ToArray());
            }
        }
    }
}
