using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.File;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Validation;
using Minoza.Model.Version;
using Xunit;
using IDevice = Minoza.BusinessCore.IDevice;
using Minoza.Start;

namespace MinozaBusinessCore.Tests
{
    /// <summary>
    /// Focal laws, TFM delays and law files, computed through a BusinessCore built offline, from the
    /// context groups and the law-file classes as the model calls them.
    /// </summary>
    public class FocalLawTests
    {
        private const double Pitch = 0.0006; // m
        private const double WedgeAngle = 36; // degrees
        private const double WedgeVelocity = 2330; // m/s, a polystyrene wedge
        private const double ShearVelocityInSteel = 3240; // m/s, the default of the phased array group
        private const double LongitudinalVelocityInSteel = 5890; // m/s

        private static BusinessCore CreateBusinessCore()
        {
            const ModuleType module = ModuleType.Freedom_32x128;
            var factory = new OfflineDeviceParametersFactory();
            var deviceParameters = factory.CreateDeviceParameters(factory.CreateDeviceCapabilities(module), new DeviceInformation((ulong)module, 0, "MX-0"));
            return new BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, new DataComponentStandIn(), false,
                                    new SoftwareCapabilities(false, false, 1, false), factory);
        }

        /// <summary>
        /// The default phased array group of the core, its probe replaced by a 16-element, 0.6 mm
        /// pitch linear probe, on a 36° wedge or in contact.
        /// </summary>
        private static IPhasedArrayConventionalContextGroup ConfigureProbe(IDevice device, bool onWedge, out IPhasedArrayProbeAssembly assembly)
        {
            var group = device.ContextGroups.OfType<IPhasedArrayConventionalContextGroup>().First();
            Assert.True(device.TryGetProbeAssembly(group, out assembly));

            IPhasedArrayTransducerBuilder transducer;
            Func<PhasedArrayProbe> build;
            if (onWedge)
            {
                var builder = assembly.EquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.SingleLinearArray, true);
                transducer = builder.TransducerBuilder;
                var wedge = builder.WedgeBuilder;
                wedge.Model.Value = "SA-N55S";
                wedge.Angle.Value = WedgeAngle;
                wedge.Velocity.Value = WedgeVelocity;
                wedge.Length.Value = 0.04;
                wedge.Width.Value = 0.03;
                wedge.Height.Value = 0.02;
                build = builder.BuildResult;
            }
            else
            {
                var builder = assembly.EquipmentBuilderFactory.CreateContactProbeBuilder();
                transducer = builder.TransducerBuilder;
                build = builder.BuildResult;
            }

            transducer.PrimaryAxisBuilder.ElementQuantity.Value = 16;
            transducer.PrimaryAxisBuilder.ElementGap.Value = 0.0001;
            transducer.PrimaryAxisBuilder.ElementLength.Value = Pitch - 0.0001;
            assembly.ConfigurePulserOnly(build());
            return group;
        }

        private static ICommonBeamGenerationParameters CreateParameters(IDevice device, IPhasedArrayConventionalContextGroup group, FormationType formationType)
        {
            var factory = device.PhasedArrayTechnology.GroupBeamParametersFactory;
            factory.SetContextGroup(group);
            return factory.CreatePaBeamGenerationParameters(formationType);
        }

        /// <summary>
        /// The group's laws as the setup keeps them, one context a law, by context id.
        /// </summary>
        private static List<ContextSetup> ExtractLaws(BusinessCore core, IContextGroup group)
        {
            return core.ExtractSetup().DeviceSetups[0].ContextGroupSetups.Single(g => g.ID == group.ID)
                       .ContextSetups.OrderBy(c => c.ID).ToList();
        }

        private static double[] Delays(ContextSetup law) => law.EmitterElementOutputSetups.OrderBy(e => e.Index).Select(e => e.Delay).ToArray();

        private static double Spread(ContextSetup law) => Delays(law).Max() - Delays(law).Min();

        /// <summary>
        /// The least time from a point at the given height above the part surface to a point at the
        /// given depth below it, over the crossing points of the surface sampled every µm.
        /// </summary>
        private static double LeastTime(double fromX, double height, double toX, double depth, double wedgeVelocity, double partVelocity)
        {
            double least = double.MaxValue;
            for (double x = Math.Min(fromX, toX); x <= Math.Max(fromX, toX); x += 1e-6)
            {
                least = Math.Min(least, Math.Sqrt(Math.Pow(x - fromX, 2) + height * height) / wedgeVelocity
                                        + Math.Sqrt(Math.Pow(toX - x, 2) + depth * depth) / partVelocity);
            }

            return least;
        }

        /// <summary>
        /// The probe of <see cref="ConfigureProbe"/> on its wedge, under a TFM group that takes the
        /// place of the phased array group (a TFM group does not coexist with one).
        /// </summary>
        private static TotalFocusingMethodContextGroup CreateTotalFocusingMethodGroup(IDevice device)
        {
            var paGroup = ConfigureProbe(device, onWedge: true, out _);
            var probeAssembly = paGroup.ProbeAssemblyIdentifier;
            device.ContextGroups.RemoveGroup(paGroup.ID);
            return (TotalFocusingMethodContextGroup)device.ContextGroups.CreateContextGroup(1, probeAssembly, Technology.FullMatrixCaptureUltrasound);
        }

        /// <summary>
        /// The program's instrument, its group's probe taken from the user catalog as a user adds
        /// it there: a 16-element, 0.6 mm pitch linear array, in contact or on the wedge the given
        /// action edits (a new catalog wedge, in mm and degrees).
        /// </summary>
        private static IGroup ConfigureProbeThroughTheProgram(Instrument instrument, Action<IMultiElementWedge> editWedge)
        {
            var catalog = instrument.Controller.ProbeSources;
            var group = instrument.Controller.Devices.Items[0].Groups[0];
            var probe = group.SourceProbeAssembly.Value.Pulser;
            var transducerKey = new ProbeKey(ProbeKeyType.Probe, "Test", "L16", "1", "", "", ProbeConfigurationType.SingleLinearArray);
            var transducer = catalog.ProbeFactory.CreateEditable(transducerKey);
            transducer.MultiElementTransducer.PrimaryAxis.ElementQuantity.Value = 16;
            transducer.MultiElementTransducer.PrimaryAxis.ElementLength.Value = Pitch * 1000;
            catalog.UserSource.Add(transducer);
            probe.ConfiguredTransducer.Value = catalog.UserSource[transducerKey];
            if (editWedge != null)
            {
                var wedgeKey = new ProbeKey(ProbeKeyType.Wedge, "Test", "W30", "1", "", "", ProbeConfigurationType.SingleLinearArray);
                var wedge = catalog.ProbeFactory.CreateEditable(wedgeKey);
                editWedge(wedge.MultiElementWedge);
                catalog.UserSource.Add(wedge);
                probe.ConfiguredWedge.Value = catalog.UserSource[wedgeKey];
            }

            return group;
        }

        private static string CreateFolder() => Path.Combine(Path.GetTempPath(), "FocalLaws-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Delays equal to the femtosecond.
        /// </summary>
        private class DelayComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-15;

            public int GetHashCode(double obj) => 0;
        }

        private static bool IsMonotonic(double[] values, int direction)
        {
            for (int i = 1; i < values.Length; i++)
            {
                if (direction * (values[i] - values[i - 1]) <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        [Fact]
        public void ASectorialScanGivesOneLawPerAngle_DelaysSteerTheBeamAndTheExitPointMovesAlongTheWedge()
        {
            using (var core = CreateBusinessCore())
            {
                var device = core.Devices.Items[0];
                var group = ConfigureProbe(device, onWedge: true, out _);
                Assert.Equal(WaveType.Shear, group.Velocity.WaveType.Value);
                Assert.Equal(ShearVelocityInSteel, group.Velocity.TotalVelocity.Value, 6);

                var parameters = (ISectorialBeamGenerationParameters)CreateParameters(device, group, FormationType.Sectorial);
                parameters.FirstElement.Value = 1;
                parameters.ElementAperture.Value = 16;
                parameters.FirstBeamRefractedAngle.Value = 40;
                parameters.LastBeamRefractedAngle.Value = 70;
                parameters.BeamRefractedAngleStep.Value = 1;
                parameters.FocusingDepthType = FocusingType.TrueDepthFocusing;
                parameters.FocusDepth.Value = 50; // mm
                group.CalculateAndConfigureBeams(parameters, true);

                Assert.Empty(group.CalculationBeamErrors ?? new List<DelayCalculatorError>());
                var laws = ExtractLaws(core, group);
                Assert.Equal(31, laws.Count);
                Assert.Equal(Enumerable.Range(40, 31).Select(a => (double)a), laws.Select(l => Math.Round(l.RefractedAngle, 6)));

                // The wedge's natural angle: the refracted angle of the wave that leaves the probe
                // face square (Snell's law), about 54.8°. Below it the beam is steered back (the first
                // element fires last), above it forward (the first element fires first); close to it
                // the focusing alone shapes the delays.
                double naturalAngle = Math.Asin(ShearVelocityInSteel / WedgeVelocity * Math.Sin(WedgeAngle * Math.PI / 180)) * 180 / Math.PI;
                foreach (var law in laws)
                {
                    double[] delays = Delays(law);
                    Assert.Equal(16, delays.Length);
                    Assert.All(delays, d => Assert.True(d >= 0));
                    Assert.Equal(0, delays.Min());
                    Assert.Equal(0.05, law.FocusingDepth, 9);
                    if (law.RefractedAngle <= naturalAngle - 3)
                    {
                        Assert.True(IsMonotonic(delays, -1), $"delays at {law.RefractedAngle}°");
                    }
                    else if (law.RefractedAngle >= naturalAngle + 3)
                    {
                        Assert.True(IsMonotonic(delays, 1), $"delays at {law.RefractedAngle}°");
                    }
                }

                // The farther the angle from the natural angle, the larger the delay spread.
                var below = laws.Where(l => l.RefractedAngle <= naturalAngle - 3).ToList();
                var above = laws.Where(l => l.RefractedAngle >= naturalAngle + 3).ToList();
                Assert.True(IsMonotonic(below.Select(Spread).ToArray(), -1));
                Assert.True(IsMonotonic(above.Select(Spread).ToArray(), 1));

                // The central ray meets the part farther along the wedge at a larger angle.
                Assert.True(IsMonotonic(laws.Select(l => l.IndexOffset).ToArray(), 1));

                // A sector across 0° (-30° to 30° by 10°): relative to the probe, the beams before 0°
                // are the negative angles, turned 180° (backwards); the others keep the probe's 0°.
                parameters.FirstBeamRefractedAngle.Value = -30;
                parameters.LastBeamRefractedAngle.Value = 30;
                parameters.BeamRefractedAngleStep.Value = 10;
                group.CalculateAndConfigureBeams(parameters, true);
                Assert.Empty(group.CalculationBeamErrors ?? new List<DelayCalculatorError>());
                Assert.Equal(new[] { -30.0, -20, -10, 0, 10, 20, 30 }, group.Contexts.Select(c => Math.Round(c.BeamPositioning.RefractedAngleRelativeToProbe, 6)));
                Assert.Equal(new[] { 180.0, 180, 180, 0, 0, 0, 0 }, group.Contexts.Select(c => Math.Round(c.BeamPositioning.SkewRelativeToProbe, 6)));

                // A lateral sector at 60° (beams skewed from -10° to 10°) goes to the newer
                // calculator: on this one-row probe its laws are symmetric in the skew, and its
                // unskewed law is the sectorial scan's law at 60°.
                var lateral = (ISectorialBeamGenerationParameters)CreateParameters(device, group, FormationType.LateralSectorial);
                lateral.FirstElement.Value = 1;
                lateral.ElementAperture.Value = 16;
                lateral.FirstBeamRefractedAngle.Value = 60;
                lateral.LastBeamRefractedAngle.Value = 60;
                lateral.FirstBeamSkewAngle = -10;
                lateral.LastBeamSkewAngle = 10;
                lateral.BeamSkewAngleStep = 5;
                lateral.FocusingDepthType = FocusingType.TrueDepthFocusing;
                lateral.FocusDepth.Value = 50;
                group.CalculateAndConfigureBeams(lateral, true);
                Assert.Empty(group.CalculationBeamErrors ?? new List<DelayCalculatorError>());
                var skewed = ExtractLaws(core, group);
                Assert.Equal(5, skewed.Count);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(60, skewed[i].RefractedAngle, 6);
                    Assert.Equal(Delays(skewed[4 - i]), Delays(skewed[i]), new DelayComparer());
                    Assert.Equal(-skewed[4 - i].ScanOffset, skewed[i].ScanOffset, 9);
                }

                Assert.Equal(20, skewed[4].SkewAngle - skewed[0].SkewAngle, 6);
                Assert.Equal(0, skewed[2].SkewAngle, 6);
                Assert.Equal(Delays(laws.Single(l => Math.Round(l.RefractedAngle) == 60)), Delays(skewed[2]), new DelayComparer());
            }

            // Through the program: a 30° wedge (2,330 m/s) added to the user catalog with offsets of
            // -25 mm and 8 mm and its first element 8 mm high keeps them in the catalog and in
            // BusinessCore, and the 60° law focused 20 mm deep in 3,230 m/s is the least-time law
            // from its elements.
            string folder = CreateFolder();
            using (var instrument = new Instrument(folder, null))
            {
                var group = ConfigureProbeThroughTheProgram(instrument, wedge =>
                {
                    wedge.Angle.Value = 30;
                    wedge.Length.Value = 40;
                    wedge.Width.Value = 30;
                    wedge.Height.Value = 20;
                    wedge.PrimaryOffset.Value = -25;
                    wedge.SecondaryOffset.Value = 8;
                    wedge.TertiaryOffset.Value = 8;
                });
                var catalogWedge = group.SourceProbeAssembly.Value.Pulser.ConfiguredWedge.Value.MultiElementWedge;
                Assert.Equal(new[] { -25.0, 8, 8 }, new[] { catalogWedge.PrimaryOffset.Value, catalogWedge.SecondaryOffset.Value, catalogWedge.TertiaryOffset.Value });
                var device = instrument.Core.Devices.Items[0];
                Assert.True(device.TryGetProbeAssembly(device.ContextGroups[0], out IPhasedArrayProbeAssembly assembly));
                var offset = ((IPhasedArraySingleWedge)assembly.ConfiguredProbePulser.Value.Wedge).Offset;
                Assert.Equal(new[] { -0.025, 0.008, 0.008 }, new[] { offset.Primary, offset.Secondary, offset.Tertiary });

                group.Velocity.TotalVelocity.Value = 3230;
                var sector = group.FormationSettings.Sectorial.Value;
                sector.FirstElement.Value = 1;
                sector.ElementAperture.Value = 16;
                sector.FirstBeamAngle.Value = 40;
                sector.LastBeamAngle.Value = 70;
                sector.BeamAngleStep.Value = 5;
                sector.FocusDepth.Value = 20; // mm, true depth
                var law = ExtractLaws(instrument.Core, device.ContextGroups[0]).Single(l => Math.Round(l.RefractedAngle) == 60);

                // The aperture's center, 4.5 mm along the wedge from the first element, leaves the
                // central ray at the incident angle of Snell's law; the focal point lies 20 mm deep on
                // the refracted ray from where it meets the part.
                double tilt = 30 * Math.PI / 180, refracted = 60 * Math.PI / 180;
                double incident = Math.Asin(2330.0 / 3230 * Math.Sin(refracted));
                double centerX = -0.025 + 7.5 * Pitch * Math.Cos(tilt), centerHeight = 0.008 + 7.5 * Pitch * Math.Sin(tilt);
                double focusX = centerX + centerHeight * Math.Tan(incident) + 0.02 * Math.Tan(refracted);
                double[] times = Enumerable.Range(0, 16).Select(e => LeastTime(-0.025 + e * Pitch * Math.Cos(tilt), 0.008 + e * Pitch * Math.Sin(tilt),
                                                                                 focusX, 0.02, 2330, 3230)).ToArray();
                double[] delays = Delays(law);
                for (int e = 0; e < 16; e++)
                {
                    Assert.Equal(times.Max() - times[e], delays[e], 12);
                }

                // The beam delay is twice the time spent in the wedge: the longest time less the
                // 40 mm sound path in the part, 11.9 µs.
                Assert.Equal(2 * (times.Max() - 0.04 / 3230) * 1e6, law.BeamDelay, 2);
                Assert.Equal(11.9, law.BeamDelay, 2);

                // Gold's shear velocity, 1200 m/s, is under the wedge's floor, 2330 sin 70° = 2189.5 m/s,
                // where the 70° beam grazes the part and the window refuses start limits that cross.
                // Mild steel chosen next gives its own laws: the 60° law 2 x (t - 40 mm / 3240 m/s) = 11.87 µs.
                var specimen = instrument.Controller.Specimen;
                Action<string> choose = key => specimen.Material.Value = specimen.Material.AvailableValues.Single(m => m.Key.Value == key);
                Record.Exception(() => choose("Gold"));
                Assert.Equal(2189.5, group.Velocity.TotalVelocity.Value, 1);
                choose("Steel_Mild");
                Assert.Equal(11.87, ExtractLaws(instrument.Core, device.ContextGroups[0]).Single(l => Math.Round(l.RefractedAngle) == 60).BeamDelay, 2);
            }

            Directory.Delete(folder, true);
        }

        [Fact]
        public void ALinearScanGivesEqualLawsShiftedByOnePitch()
        {
            using (var core = CreateBusinessCore())
            {
                var device = core.Devices.Items[0];
                var group = ConfigureProbe(device, onWedge: false, out _);

                var parameters = (ILinearBeamGenerationParameters)CreateParameters(device, group, FormationType.Linear);
                parameters.FirstElement.Value = 1;
                parameters.LastElement.Value = 16;
                parameters.ElementAperture.Value = 8;
                parameters.ElementStep.Value = 1;
                parameters.BeamRefractedAngle.Value = 0;
                parameters.FocusingDepthType = FocusingType.TrueDepthFocusing;
                parameters.FocusDepth.Value = 20; // mm
                group.CalculateAndConfigureBeams(parameters, true);

                var laws = ExtractLaws(core, group);
                Assert.Equal(9, laws.Count);
                double[] first = Delays(laws[0]);
                Assert.Equal(8, first.Length);
                // Focused straight down from the aperture's center: the middle elements fire last.
                Assert.Equal(0, first[0]);
                Assert.Equal(0, first[7]);
                Assert.True(first[3] > first[1]);
                for (int i = 0; i < laws.Count; i++)
                {
                    Assert.Equal((uint)i, laws[i].EmitterElementOutputSetups.Min(e => e.Index) - laws[0].EmitterElementOutputSetups.Min(e => e.Index));
                    double[] delays = Delays(laws[i]);
                    for (int e = 0; e < delays.Length; e++)
                    {
                        Assert.Equal(first[e], delays[e], 15);
                    }

                    Assert.Equal(laws[0].IndexOffset + i * Pitch, laws[i].IndexOffset, 9);
                }

                // The largest delay is the difference of the paths from the outer and the middle
                // elements to the focal point 20 mm below the aperture's center.
                double outer = Math.Sqrt(Math.Pow(3.5 * Pitch, 2) + 0.02 * 0.02);
                double middle = Math.Sqrt(Math.Pow(0.5 * Pitch, 2) + 0.02 * 0.02);
                Assert.Equal((outer - middle) / group.Velocity.TotalVelocity.Value, first.Max(), 12);
            }

            // Through the program, the same 9 laws one 0.6 mm pitch apart: the data area's index
            // resolution is 0.6 mm, its end (9 − 1) × 0.6 = 4.8 mm, the laws' total aperture 9 × 0.6 = 5.4 mm.
            string folder = CreateFolder();
            using (var instrument = new Instrument(folder, null))
            {
                var group = ConfigureProbeThroughTheProgram(instrument, null);
                group.FormationSettings.Type.Value = FormationType.Linear;
                var linear = group.FormationSettings.Linear.Value;
                var patch = instrument.Controller.Inspection.Patch;
                Assert.Equal(0.6, patch.IndexResolution.Value, 6);
                Assert.Equal(4.8, patch.IndexEnd.Value, 6);
                Assert.Equal(5.4, linear.TotalLawsAperture.Value, 6);
            }

            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnAScanOnGateIStartsNoLaterThanTheLatestBeamAllows()
        {
            using (var core = CreateBusinessCore())
            {
                var device = core.Devices.Items[0];
                var group = ConfigureProbe(device, onWedge: false, out _);
                var parameters = (ILinearBeamGenerationParameters)CreateParameters(device, group, FormationType.LinearAtZero);
                parameters.FirstElement.Value = 1;
                parameters.LastElement.Value = 16;
                parameters.ElementAperture.Value = 8;
                parameters.ElementStep.Value = 1;
                group.CalculateAndConfigureBeams(parameters, true);

                group.AScanSynchronization.Value = AScanSynchronization.GateICrossing;
                group.Gates[0].CscanWindow.SetInTime(0, 200000); // gate I: 0 and 20 us
                group.AScanWindow.SetInTime(0, 400000, group.AScanWindow.ScaleFactor); // 40 us
                group.SetMultipleBeamDelays(group.Contexts.ToDictionary(c => c.ID, c => c.ID == 0 ? 1.0 : 5.0), BaseUtil.Net.Unit.UnitType.Microsecond);

                // 1000 us of maximal range - 40 us of range - the latest gate I end, 5 us of beam delay
                // + 5 us of gate I start (its delay) + 20 us = 930 us (938 us with the first beam's).
                Assert.Equal(9300000, group.AScanWindow.StartInTime.Maximum, 3);
            }
        }

        [Fact]
        public void ADualReceiverResetFromASingleProbeStartsAfterTheTransmittersElements()
        {
            using (var core = CreateBusinessCore())
            {
                var group = core.Devices.Items[0].ContextGroups.OfType<IPhasedArrayConventionalContextGroup>().First();
                Assert.True(core.Devices.Items[0].TryGetProbeAssembly(group, out IPhasedArrayProbeAssembly assembly));
                var receiver = (PhasedArrayTransducerBuilder)assembly.EquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.DualLinearArray, true).ReceiverBuilder;
                receiver.Reset(ProbeConfigurationType.SingleLinearArray);
                receiver.Reset(ProbeConfigurationType.DualLinearArray);

                // The 128-element connector gives each side 64; the transmitter takes 1 to 64.
                Assert.Equal(64, receiver.TotalElementQuantity.Value);
                Assert.Equal(65, receiver.FirstElementNumber.Value);
            }
        }

        [Fact]
        public void ATotalFocusingMethodGroupGetsTheTimeOfFlightOfEveryElementToEveryPixel()
        {
            using (var core = CreateBusinessCore())
            {
                var group = CreateTotalFocusingMethodGroup(core.Devices.Items[0]);

                var zone = group.ComputationZone;
                zone.IndexOffsetMinimum.Value = 0.005;
                zone.IndexOffsetMaximum.Value = 0.015;
                zone.DepthOffsetMinimum.Value = 0.005;
                zone.DepthOffsetMaximum.Value = 0.015;
                group.CalculateCoefficientsDelays();

                Assert.True(group.PairCoefficients.AreCoefficientsValid(), group.PairCoefficients.Status.ErrorMessage);
                var setup = group.CalculatorParameters.TfmSetup;
                var grid = (DelayCalculatorCLI.GridInformationParallel)group.CalculatorParameters.GridInfoForDelays;
                Assert.Equal((uint)zone.IndexOffsetCount.Value, grid.ResolutionIndex);
                Assert.Equal((uint)zone.DepthOffsetCount.Value, grid.ResolutionDepth);
                // The instrument's smallest zone has more pixels than a test can check one by one:
                // 3 x 3 of them are, its corners, edge middles and center.
                uint[] columns = { 0, grid.ResolutionIndex / 2, grid.ResolutionIndex - 1 };
                int[] rows = { 0, (int)grid.ResolutionDepth / 2, (int)grid.ResolutionDepth - 1 };
                double wedgeVelocity = setup.WedgeInformations.LongitudinalVelocity;
                double partVelocity = group.WaveTypesInReception.Single() == WaveType.Shear
                    ? setup.SpecimenInformations.TransverseVelocity
                    : setup.SpecimenInformations.LongitudinalVelocity;
                double tilt = setup.WedgeInformations.Angle * Math.PI / 180;

                var allDelays = new List<double>();
                foreach (uint receiver in group.Receivers)
                {
                    // The element on the wedge: along the probe at its pitch, tilted by the wedge angle.
                    double along = receiver * setup.ProbeInformations.SpacingOnPrimaryAxis;
                    double elementX = setup.WedgeInformations.PrimaryOffset + along * Math.Cos(tilt);
                    double elementHeight = setup.WedgeInformations.HeightOffset + along * Math.Sin(tilt);
                    var byRow = rows.ToDictionary(row => row, row => new List<Tuple<double, double>>());
                    foreach (uint column in columns)
                    {
                        double[] delays = group.PairCoefficients.GetReceptionCoefficients(receiver, column);
                        Assert.Equal(delays, group.PairCoefficients.GetTransmissionCoefficients(receiver, column));
                        Assert.Equal((int)grid.ResolutionDepth, delays.Length);
                        // Down a column the pixel moves away from the element: later and later.
                        Assert.True(IsMonotonic(delays, 1));
                        double pixelX = grid.MinIndex + column * (grid.MaxIndex - grid.MinIndex) / (grid.ResolutionIndex - 1);
                        foreach (int row in rows)
                        {
                            double depth = grid.MinDepth + row * (grid.MaxDepth - grid.MinDepth) / (grid.ResolutionDepth - 1);
                            Assert.Equal(LeastTime(elementX, elementHeight, pixelX, depth, wedgeVelocity, partVelocity), delays[row], 11);
                            byRow[row].Add(Tuple.Create(pixelX - elementX, delays[row]));
                        }
                    }

                    // Along a row too: the farther ahead of (or behind) the element, the later.
                    foreach (var row in byRow.Values)
                    {
                        Assert.True(IsMonotonic(row.Where(p => p.Item1 >= 0).Select(p => p.Item2).ToArray(), 1));
                        Assert.True(IsMonotonic(row.Where(p => p.Item1 <= 0).Select(p => p.Item2).ToArray(), -1));
                    }
                }

                // The group keeps the bounds of all its delays.
                for (uint column = 0; column < grid.ResolutionIndex; column++)
                {
                    allDelays.AddRange(group.Receivers.SelectMany(receiver => group.PairCoefficients.GetReceptionCoefficients(receiver, column)));
                }

                Assert.Equal(allDelays.Min(), group.IntervalTimeOfFlightInReception.LowerBoundary, 15);
                Assert.Equal(allDelays.Max(), group.IntervalTimeOfFlightInReception.UpperBoundary, 15);
            }

            // Through the program: on a 16-element contact probe the model offers TFM, and the group
            // it makes gives every element the straight time of flight to each pixel, √(dx² + z²)/v.
            string folder = CreateFolder();
            using (var instrument = new Instrument(folder, null))
            {
                var group = ConfigureProbeThroughTheProgram(instrument, null);
                Assert.Contains(FormationType.TotalFocusingMethod, group.FormationSettings.Type.AvailableValues);
                group.FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                Assert.Equal(ZoneStatusType.Valid, group.FormationSettings.TotalFocusingMethod.Value.ComputationZone.GetStatus().Type);

                var tfm = (TotalFocusingMethodContextGroup)instrument.Core.Devices.Items[0].ContextGroups[0];
                var grid = (DelayCalculatorCLI.GridInformationParallel)tfm.CalculatorParameters.GridInfoForDelays;
                double velocity = instrument.Controller.Specimen.CurrentMaterial.LongitudinalWaveVelocity.Value;
                Assert.Equal(Enumerable.Range(0, 16).Select(e => (uint)e), tfm.Receivers);
                foreach (uint receiver in new uint[] { 0, 15 })
                {
                    foreach (uint column in new[] { 0u, grid.ResolutionIndex / 2, grid.ResolutionIndex - 1 })
                    {
                        double dx = grid.MinIndex + column * (grid.MaxIndex - grid.MinIndex) / (grid.ResolutionIndex - 1) - receiver * Pitch;
                        double[] delays = tfm.PairCoefficients.GetReceptionCoefficients(receiver, column);
                        foreach (int row in new[] { 0, (int)grid.ResolutionDepth / 2, (int)grid.ResolutionDepth - 1 })
                        {
                            double z = grid.MinDepth + row * (grid.MaxDepth - grid.MinDepth) / (grid.ResolutionDepth - 1);
                            Assert.Equal(Math.Sqrt(dx * dx + z * z) / velocity, delays[row], 14);
                        }
                    }
                }

                // The pulser fires at the probe's 10 MHz for half a period, 0.05 us, within the
                // instrument's 25..500 ns, at the top of its 0..80 dB analog gain. In 5890 m/s steel,
                // envelope on, the Lorentzian's half-width is 5890 ln2 / (2 pi 0.6 10 MHz) =
                // 0.1083 mm: half the diagonal of a 0.2 mm cell, 0.1414 mm, keeps
                // 0.1083^2 / (0.1414^2 + 0.1083^2) = 0.3696 of the amplitude, 8.64 dB.
                var formation = group.FormationSettings.TotalFocusingMethod.Value;
                Assert.Equal(10, formation.PulserFrequency.Value, 9);
                Assert.Equal(0.05, formation.PulseWidth.Value, 9);
                var pulseWidth = tfm.FullMatrixCaptureSettings.PulseWidth;
                var gain = tfm.FullMatrixCaptureSettings.AnalogGain;
                Assert.Equal(new[] { 0.025, 0.5, 0, 80, 80 }, new[] { pulseWidth.Minimum, pulseWidth.Maximum, gain.Minimum, gain.Maximum, gain.Value }.Select(v => Math.Round(v, 9)));
                formation.ComputationZone.Step.Value = 0.2;
                Assert.Equal(8.64, formation.AmplitudeFidelity.Value, 2);
                // The zone change programs the elementary A-scan in nanoseconds: from 0 ns (the least
                // A-scan start) for the round trip to the far corner, element 0 to 25 mm along and
                // 25 mm deep, 2 x 35.355 mm / 5890 m/s = 12.005 us, plus 1 us: 13010 ns to 10 ns.
                var programmed = (Minoza.BusinessCore.Programming.Offline.TotalFocusingMethodConfiguration)instrument.Core.Devices.Items[0].GroupConfigurationParameter.DataProgramming.Configuration.TotalFocusingMethod;
                Assert.Equal(new[] { 0, 13010.0 }, new[] { programmed.ElementaryAScanStart, programmed.ElementaryAScanLength }.Select(v => Math.Round(v, 6)));

                // Now TFM, the group is shown on the TFM end view, which enters acquisition over the
                // default zone (1..25 mm along the index, 0.01..25 mm deep) and goes back to setup.
                var display = instrument.Controller.DisplaySettings;
                Assert.Equal(LayoutType.TFMEnd, display.LayoutId.Value);
                instrument.StateMachine.StartAcquisition(true);
                var layout = display.Layout.Selected.Value;
                layout.Show();
                Assert.Equal(Minoza.BusinessCore.Pipeline.PipelineStatus.Activated, instrument.Core.DataPipeline.Status);
                var axes = layout.GetScansOfType<ITotalFocusingMethodEndScan>().Single().DisplayAxes.DataAxes;
                Assert.Equal(new[] { 1, 25, 0.01, 25 }, new[] { AxisType.Index, AxisType.Scan }
                    .SelectMany(a => new[] { axes[a].ReferenceAxis.Start.Value, axes[a].ReferenceAxis.End.Value }).Select(v => Math.Round(v, 6)));
                // A zone 20 mm deep (18.7 mm on its 0.2 mm grid) is programmed in acquisition:
                // 2 x 31.220 mm / 5890 m/s + 1 us = 11601 ns, 11600 ns to 10 ns.
                programmed = (Minoza.BusinessCore.Programming.Offline.TotalFocusingMethodConfiguration)instrument.Core.Devices.Items[0].GroupConfigurationParameter.DataProgramming.Configuration.TotalFocusingMethod;
                formation.ComputationZone.DepthMaximum.Value = 20;
                Assert.Equal(11600, programmed.ElementaryAScanLength, 6);
                instrument.StateMachine.GoToSetup();
                Assert.Equal(State.Setup, instrument.Core.CurrentState);
                ((IDisposable)layout).Dispose();

                // Sectorial again, then TFM chosen in acquisition, as in setup: the TFM group, shown
                // on its TFM end view with the pipeline running.
                var groups = instrument.Controller.Devices.Items[0].Groups;
                groups[0].FormationSettings.Type.Value = FormationType.Sectorial;
                instrument.StateMachine.StartAcquisition(true);
                display.Layout.Selected.Value.Show();
                groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                Assert.IsType<TotalFocusingMethodContextGroup>(instrument.Core.Devices.Items[0].ContextGroups.Single());
                Assert.Equal((LayoutType.TFMEnd, Minoza.BusinessCore.Pipeline.PipelineStatus.Activated), (display.LayoutId.Value, instrument.Core.DataPipeline.Status));
                Assert.Single(display.Layout.Selected.Value.GetScansOfType<ITotalFocusingMethodEndScan>());
                // It is programmed at once over its default zone: 13010 ns, as in setup.
                Assert.Equal(13010, programmed.ElementaryAScanLength, 6);

                // Tandem on steel: BusinessCore fires shear twice in transmission and once in
                // reception, the wave set TTT, which the choice offers, also once the group is
                // rebuilt from its setup.
                groups[0].FormationSettings.TotalFocusingMethod.Value.UpdateInspectionTechnique(Minoza.Model.Inspection.InspectionTechnique.Tandem);
                var tandem = (TotalFocusingMethodContextGroup)instrument.Core.Devices.Items[0].ContextGroups.Single();
                Assert.Equal("Shear Shear, Shear", string.Join(" ", tandem.WaveTypesInTransmission) + ", " + string.Join(" ", tandem.WaveTypesInReception));
                var setup = instrument.Controller.ExtractFullSetup();
                var colors = new Minoza.Model.Setup.PaletteSetup { MainColors = { "000000", "ffffff" } };
                setup.Model.GeneralDisplay.PalettesSetup = new Minoza.Model.Setup.PalettesSetup { AmplitudePalettes = colors, PositionPalettes = colors, TofdPalettes = colors };
                var ttt = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.WaveTypeSets.TTT;
                Assert.Equal(ttt, groups[0].FormationSettings.TotalFocusingMethod.Value.WaveSets.Value);
                instrument.Controller.ApplySetup(setup);
                Assert.Equal(ttt, groups[0].FormationSettings.TotalFocusingMethod.Value.WaveSets.Value);

                // TLL is shear then longitudinal in transmission, longitudinal in reception (the
                // letters spell the legs, transmission first, as TTT's).
                instrument.StateMachine.GoToSetup();
                var sets = groups[0].FormationSettings.TotalFocusingMethod.Value;
                string Legs()
                {
                    var business = (TotalFocusingMethodContextGroup)instrument.Core.Devices.Items[0].ContextGroups.Single();
                    return string.Join(" ", business.WaveTypesInTransmission) + ", " + string.Join(" ", business.WaveTypesInReception);
                }
                sets.UpdateWaveTypeSets(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.WaveTypeSets.TLL);
                Assert.Equal("Shear Longitudinal, Longitudinal", Legs());
                // Tandem TT on water, which has no shear velocity: both legs turn longitudinal, LL,
                // of the two sets water offers, LL and LLL.
                sets.UpdateWaveTypeSets(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.WaveTypeSets.TT);
                var specimen = instrument.Controller.Specimen;
                var steel = specimen.Material.Value;
                specimen.Material.Value = specimen.Material.AvailableValues.Single(m => m.Key.Value == "Water");
                Assert.Equal("Longitudinal, Longitudinal", Legs());
                Assert.Equal("LL; LL LLL", sets.WaveSets.Value + "; " + string.Join(" ", sets.WaveSets.AvailableValues));

                // A dual linear array (the catalog's default, 7 x 4 elements a side) is offered TFM
                // and taken: one TFM group in BusinessCore, its 28 pulser elements receiving.
                specimen.Material.Value = steel;
                var catalog = instrument.Controller.ProbeSources;
                var dualKey = new ProbeKey(ProbeKeyType.Probe, "Test", "D28", "1", "", "", ProbeConfigurationType.DualLinearArray);
                catalog.UserSource.Add(catalog.ProbeFactory.CreateEditable(dualKey));
                groups[0].FormationSettings.Type.Value = FormationType.Sectorial;
                groups[0].SourceProbeAssembly.Value.Pulser.ConfiguredTransducer.Value = catalog.UserSource[dualKey];
                Assert.Contains(FormationType.TotalFocusingMethod, groups[0].FormationSettings.Type.AvailableValues);
                groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                Assert.Equal(28, ((TotalFocusingMethodContextGroup)instrument.Core.Devices.Items[0].ContextGroups.Single()).Receivers.Count);
            }

            Directory.Delete(folder, true);
        }

        [Fact]
        public void ATotalFocusingMethodGroupsSetupSeesADirectionalScatterer_ItsCalculatorAShearVelocityEditedAfterItsMaterialIsSetAgain()
        {
            using (var core = CreateBusinessCore())
            {
                var group = CreateTotalFocusingMethodGroup(core.Devices.Items[0]);

                // A setup comparison (the setup-changed check) sees the change (it saw none).
                var before = core.ExtractSetup();
                Assert.Equal(before, core.ExtractSetup());
                group.IsScattererDirectional.Value = true;
                Assert.NotEqual(before, core.ExtractSetup());

                group.SetWaveTypes(new[] { WaveType.Shear }, new[] { WaveType.Shear });

                // The specimen's material is set again, as on every specimen change, and then the
                // shear velocity is edited: the calculator gets the new velocity.
                group.SetMaterial(group.Specimen.GetPart().MaterialClass);
                group.Velocities[WaveType.Shear].TotalVelocity.Value = 3000;
                Assert.Equal(3000, group.CalculatorParameters.TfmSetup.SpecimenInformations.TransverseVelocity, 6);
            }
        }

        [Fact]
        public void ALawFileReadsBackWithTheSameLaws_OneWithMoreElementsThanTheProbeIsRefused()
        {
            using (var core = CreateBusinessCore())
            {
                var device = core.Devices.Items[0];
                var group = ConfigureProbe(device, onWedge: true, out var probeAssembly);
                var parameters = (ISectorialBeamGenerationParameters)CreateParameters(device, group, FormationType.Sectorial);
                parameters.FirstElement.Value = 1;
                parameters.ElementAperture.Value = 16;
                parameters.FirstBeamRefractedAngle.Value = 45;
                parameters.LastBeamRefractedAngle.Value = 65;
                parameters.BeamRefractedAngleStep.Value = 5;
                group.CalculateAndConfigureBeams(parameters, true);
                var computed = ExtractLaws(core, group);
                Assert.Equal(5, computed.Count);

                string path = Path.Combine(Path.GetTempPath(), $"focal-laws-{Guid.NewGuid():N}.law");
                try
                {
                    // The laws as the law-file format stores them: delays in µs, lengths in mm,
                    // angles in tenths of a degree, elements numbered from 1.
                    File.WriteAllText(path, WriteLawFile(computed, group.Velocity.TotalVelocity.Value, elementCount: 16));
                    var read = new LawFileSerializer.LawFile().Read(path);
                    var results = new OpenResult();
                    var validator = device.GetLawFileValidator();
                    validator.Validate(read, results);
                    var lawsConfiguration = LawFileConverter.ConvertFromLawFile(read, group, device.PhasedArrayTechnology);
                    validator.Validate(lawsConfiguration, probeAssembly, device.ContextGroups, results);
                    Assert.Empty(results.Validation);

                    new LawFileConfigurator(group, probeAssembly).ConfigureLawsFromLawFile(lawsConfiguration);
                    var loaded = ExtractLaws(core, group);
                    Assert.Equal(computed.Count, loaded.Count);
                    for (int i = 0; i < computed.Count; i++)
                    {
                        Assert.Equal(computed[i].RefractedAngle, loaded[i].RefractedAngle, 6);
                        Assert.Equal(computed[i].FocusingDepth, loaded[i].FocusingDepth, 9);
                        Assert.Equal(computed[i].EmitterElementOutputSetups.Select(e => e.Index), loaded[i].EmitterElementOutputSetups.Select(e => e.Index));
                        Assert.Equal(Delays(computed[i]).Select(d => Math.Round(d, 15)), Delays(loaded[i]).Select(d => Math.Round(d, 15)));
                    }

                    // Seventeen elements a law on a sixteen-element probe.
                    File.WriteAllText(path, WriteLawFile(computed, group.Velocity.TotalVelocity.Value, elementCount: 17));
                    read = new LawFileSerializer.LawFile().Read(path);
                    results = new OpenResult();
                    validator.Validate(read, results);
                    validator.Validate(LawFileConverter.ConvertFromLawFile(read, group, device.PhasedArrayTechnology), probeAssembly, device.ContextGroups, results);
                    Assert.Contains(ValidationType.UnsupportedElementQuantity, results.Validation);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void AnOddPatternTransducerGivenASecondRowKeepsItsElementsOnAlternateNumbers()
        {
            // One row of 4 elements numbered 0, 2, 4, 6: the numbers between them are the other
            // side's. A second row goes on after the first, on the same alternate numbers.
            var builder = new PhasedArrayElementCollectionBuilder();
            builder.InitializeFromElements(Enumerable.Range(0, 4).Select(i => new PhasedArrayElement(true, 2 * i, i, 0)).ToList(), DualLinearElementPattern.Odd);
            var elements = builder.BuildResult(new PhasedArrayAxisLayout { Type = PhasedArrayAxisLayoutType.Primary, ElementQuantity = 4 },
                                               new PhasedArrayAxisLayout { Type = PhasedArrayAxisLayoutType.Secondary, ElementQuantity = 2 });
            Assert.Equal(new[] { 0, 2, 4, 6, 8, 10, 12, 14 }, elements.Select(e => e.Number));
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1 }, elements.Select(e => e.SecondaryIndex));
        }

        /// <summary>
        /// A law file (see <see cref="LawFileSerializer"/>) of the given laws, each with the given
        /// number of elements (the law's own delays, the missing ones as the last).
        /// </summary>
        private static string WriteLawFile(IReadOnlyList<ContextSetup> laws, double velocity, int elementCount)
        {
            var text = new StringBuilder();
            text.AppendLine("5.3");
            text.AppendLine(laws.Count.ToString(CultureInfo.InvariantCulture));
            foreach (var law in laws)
            {
                var emitters = law.EmitterElementOutputSetups.OrderBy(e => e.Index).ToList();
                var receivers = law.ReceiverElementOutputSetups.OrderBy(e => e.Index).ToList();
                text.AppendLine(string.Join(" ", elementCount, emitters[0].Index + 1, receivers[0].Index + 1,
                                            (int)Math.Round(law.RefractedAngle * 10), (int)Math.Round(law.SkewAngle * 10),
                                            Number(velocity), Number(law.BeamDelay), Number(law.IndexOffset * 1000),
                                            Number(law.ScanOffset * 1000), Number(law.FocusingDepth * 1000)));
                for (int e = 0; e < elementCount; e++)
                {
                    int i = Math.Min(e, emitters.Count - 1);
                    text.AppendLine(string.Join(" ", e + 1, Number(emitters[i].Delay * 1e6), Number(receivers[i].Delay * 1e6)));
                }
            }

            return text.ToString();
        }

        private static string Number(double value) => value.ToString("R", CultureInfo.InvariantCulture);
    }
}
