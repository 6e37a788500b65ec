using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Indication;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Position;
using Minoza.Model.Probe;
using Minoza.Model.Reading;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.UltrasoundTechnology;
using Xunit;
using DataType = Minoza.Model.Data.DataType;

namespace MinozaModelImplementation.Tests
{
    public class ReadingTests
    {
        /// <summary>
        /// The readings chosen on the phased-array group (gate A's threshold 12.5 %, shown at the
        /// default percentage mode of 200 %, the selected beam at 40°, the reference amplitude 160 %).
        /// </summary>
        private static readonly ReadingType[][] Readings =
        {
            new[] { ReadingType.APercent, ReadingType.Amplitude, ReadingType.GatedAmplitude, ReadingType.SoundPath, ReadingType.Depth },
            new[] { ReadingType.Thickness, ReadingType.Material_Path, ReadingType.CScanZ, ReadingType.SelectedAngle, ReadingType.ReferenceAmplitude },
        };

        [Fact]
        public void OneCScanCycleReachesTheChosenReadingsInTheUnitsTheyShow()
        {
            using (var environment = new ModelEnvironment())
            {
                var settings = ChooseReadingsInAcquisition(environment);

                // The thickness is a reading the acquisition's requirements give a phased-array
                // group: it is available and reaches the pipeline's C-scan configuration.
                Assert.True(((ActiveReading)settings.GetReading(ReadingType.Thickness)).IsReadingAvailable);
                Assert.False(((ActiveReading)settings.GetReading(ReadingType.SoundPath)).IsReadingAvailable);
                WriteCScanCycle(environment);

                // Gate A at 15.864 %: 31.728 % at 200 %, 20·log10(31.728 / 25) = 2.070 dB over the
                // 12.5 % (25 % shown) gate level; the positions from metres to millimetres.
                Assert.Equal(31.728, settings.GetReading(ReadingType.APercent).Value, 3);
                Assert.Equal(2.070, settings.GetReading(ReadingType.Amplitude).Value, 3);
                Assert.Equal(31.728, settings.GetReading(ReadingType.GatedAmplitude).Value, 3);
                Assert.Equal(20.829, settings.GetReading(ReadingType.SoundPath).Value, 3);
                Assert.Equal(20.829, settings.GetReading(ReadingType.Material_Path).Value, 3);
                Assert.Equal(15.956, settings.GetReading(ReadingType.Depth).Value, 3);
                Assert.Equal(15.956, settings.GetReading(ReadingType.CScanZ).Value, 3);
                Assert.Equal(25.0, settings.GetReading(ReadingType.Thickness).Value, 3);
                Assert.Equal(ReadingStatus.Normal, settings.GetReading(ReadingType.SoundPath).Status.Value);
                Assert.Equal(40.0, settings.GetReading(ReadingType.SelectedAngle).Value, 3);
                Assert.Equal(160.0, settings.GetReading(ReadingType.ReferenceAmplitude).Value, 3);
                // IW chosen in C-scan Z's slot: gate A's IW position, 0.0057 m, is 5.7 mm.
                settings.ReadingsSetter.SetCurrentReadings(new[] { Readings[0], new[] { ReadingType.Thickness, ReadingType.Material_Path, ReadingType.IW, ReadingType.SelectedAngle, ReadingType.ReferenceAmplitude } });
                WriteCScanCycle(environment);
                Assert.Equal(5.7, settings.GetReading(ReadingType.IW).Value, 3);
                Assert.Equal(UnitType.Millimeter, settings.GetReading(ReadingType.IW).Unit);

                // Calibration entered and left back to acquisition, the layout shown again as the
                // display does: no data until a new cycle comes.
                environment.StateMachine.GoToCalibration();
                environment.StateMachine.StartAcquisition(true);
                var layout = environment.Controller.DisplaySettings.Layout.Selected.Value;
                layout.Deactivate();
                layout.Activate();
                ModelEnvironment.RunDispatcherQueue();
                Assert.Equal(ReadingStatus.NotApplicable, settings.GetReading(ReadingType.Thickness).Status.Value);
                Assert.Equal(ReadingStatus.NotApplicable, settings.GetReading(ReadingType.APercent).Status.Value);

                // TFM chosen: its A% takes the group's soft gain, gate A at 51 % with 0 dB reads
                // 51 x 10^(0/20) = 51 %. Its cycle reaches the readings' 5 Hz configuration under
                // the group's id.
                var group = environment.Controller.Devices.Items[0].Groups[0];
                group.FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                settings.ReadingsSetter.SetCurrentReadings(Readings);
                var tfm = environment.Core.DataPipeline.DataConfigurationCollection.Single(c => c.CycleFrequencyInHertz == 5);
                WriteCScanCycle(tfm, (int)group.ID, new Dictionary<ReadingType, float> { { ReadingType.APercent, 51f } });
                Assert.Equal(0, group.AmplitudeSettings.SoftGain.Value);
                Assert.Equal(51, settings.GetReading(ReadingType.APercent).Value, 3);
                // The box gate takes the soft gain as its factor: 10^(0/20) = 1, and with the total
                // gain 6 dB higher (a soft gain offline) 10^(6/20) = 1.9953.
                var boxGate = environment.Core.DataPipeline.DataConfigurationCollection.SelectMany(c => c.BoxGateDatas).Single();
                Assert.Equal(1, boxGate.SoftGainFactor, 4);
                group.AmplitudeSettings.TotalGain.Value += 6;
                Assert.Equal(1.9953, boxGate.SoftGainFactor, 4);
            }
        }

        [Fact]
        public void IndicationsTakeTheReadingsAreNumberedFromOneAndRefuseAnUnknownGroup()
        {
            using (var environment = new ModelEnvironment())
            {
                ChooseReadingsInAcquisition(environment);
                WriteCScanCycle(environment);
                IIndicationTable table = environment.Controller.IndicationTable;

                // One entry per chosen reading, with the cycle's values.
                var first = table.Add();
                Assert.Equal(1u, first.Identifier.ToUint());
                Assert.Equal(environment.Controller.Devices.Items[0].Groups[0].ID, first.GroupInformation.GroupIdentifier);
                Assert.Equal(10, first.Entries.Count);
                var soundPath = first.Entries.Single(entry => entry.Type.ReadingType == ReadingType.SoundPath);
                Assert.Equal(20.829, soundPath.Value, 3);
                Assert.Equal(ReadingStatus.Normal, soundPath.Status);
                Assert.Equal(31.728, first.Entries.Single(entry => entry.Type.ReadingType == ReadingType.APercent).Value, 3);

                // 2 and 3, 2 removed; group 99 is refused without taking a number, so the next is 4.
                table.Add();
                table.Add();
                Assert.True(table.Remove(new IndicationIdentifier(2)));
                Assert.Throws<InvalidOperationException>(() => table.Add(99));
                Assert.Equal(4u, table.Add().Identifier.ToUint());
                Assert.Equal(new uint[] { 1, 3, 4 }, table.Indications.Select(indication => indication.Identifier.ToUint()).ToArray());

                table.Clear();
                Assert.Empty(table.Indications);
                Assert.Equal(1u, table.Add().Identifier.ToUint());

                // TFM chosen: its group has no beams, so the selected angle has no value and is not
                // applicable, and indications are still taken with every chosen reading.
                environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                environment.Controller.ReadingsSettings.ReadingsSetter.SetCurrentReadings(Readings);
                var tfm = table.Add();
                Assert.Equal(10, tfm.Entries.Count);
                var angle = tfm.Entries.Single(entry => entry.Type.ReadingType == ReadingType.SelectedAngle);
                Assert.True(double.IsNaN(angle.Value));
                Assert.Equal(ReadingStatus.NotApplicable, angle.Status);
            }
        }

        [Fact]
        public void TheReadingListIndexStopsAtTheSecondOfTheTwoLists()
        {
            using (var environment = new ModelEnvironment())
            {
                // Two lists of five readings: index 2 is past the last list and is held at 1.
                var index = ChooseReadingsInAcquisition(environment).ReadingSelection.CurrentReadingListIndex;
                index.Value = 2;
                Assert.Equal(1, index.Value);
            }
        }

        [Fact]
        public void TheUltrasoundReferenceCursorReadsInHalfPathAndInTrueDepthFoldedAtTheBackWall()
        {
            using (var environment = new ModelEnvironment())
            {
                // The readings' cursor accessors at the default 3240 m/s on the 25 mm plate: 10 µs of
                // full path is 16.2 mm of half path; 20 µs, 32.4 mm, is 17.6 mm deep after the back wall.
                var device = (Device)environment.Controller.Devices.Items[0];
                var builder = new PositionAccessorBuilder(new PositionCollection(device.InternalGroups), device.InternalGroups.GroupSelector);
                IPositionAccessor Reference(UltrasoundCorrectionType correction)
                {
                    builder.Reset().FromCurrentGroup().FromAxisType(AxisType.Ultrasound).FromPositionType(PositionType.Reference).WithUltrasoundCorrectionType(correction);
                    return builder.WithObservableSpecimen(environment.Core.Specimen).Build();
                }
                var time = Reference(UltrasoundCorrectionType.FullPath);
                var halfPath = Reference(UltrasoundCorrectionType.HalfPath);
                var trueDepth = Reference(UltrasoundCorrectionType.TrueDepth);

                time.Position.Value = 10; // µs
                Assert.Equal(16.2, halfPath.Position.Value, 6);
                time.Position.Value = 20;
                Assert.Equal(32.4, halfPath.Position.Value, 6);
                Assert.Equal(17.6, trueDepth.Position.Value, 6);
            }
        }

        [Fact]
        public void AHalfPathCursorAskedInMillimetresReadsInMillimetresWhileInchesAreShown()
        {
            using (var environment = new ModelEnvironment())
            {
                // 10 µs of full path at 3240 m/s is 16.2 mm of half path, not its 0.638 in.
                var device = (Device)environment.Controller.Devices.Items[0];
                var builder = new PositionAccessorBuilder(new PositionCollection(device.InternalGroups), device.InternalGroups.GroupSelector);
                var unit = Minoza.Model.Tool.Units.Instance.DistanceUnitType.ChoiceValue;
                var shown = unit.Value;
                unit.Value = UnitType.Inch;
                try
                {
                    var time = builder.Reset().FromCurrentGroup().FromAxisType(AxisType.Ultrasound).FromPositionType(PositionType.Reference).WithUltrasoundCorrectionType(UltrasoundCorrectionType.FullPath).Build();
                    var halfPath = builder.Reset().FromCurrentGroup().FromAxisType(AxisType.Ultrasound).FromPositionType(PositionType.Reference).WithUltrasoundCorrectionType(UltrasoundCorrectionType.HalfPath).WithUnit(UnitType.Millimeter).Build();
                    time.Position.Value = 10;
                    Assert.Equal(16.2, halfPath.Position.Value, 6);
                }
                finally
                {
                    unit.Value = shown;
                }
            }
        }

        [Fact]
        public void TheAwsDReadingIsNotNormalWhileItsAmplitudeHasNoData()
        {
            using (var environment = new ModelEnvironment())
            {
                // Reference gain on (as a DGS calibration leaves it), a cycle with C's position
                // (3.5 in) but no amplitude for A: D = A - B - C rests on no amplitude.
                ChooseReadingsInAcquisition(environment);
                ((IInternalGroup)environment.Controller.Devices.Items[0].Groups[0]).InternalAmplitudeSettings.SetIsReferenceGainActivated(true);
                var awsD = CreateReadingAccessor(environment, ReadingType.Gd);
                WriteCScanCycle(environment, new Dictionary<ReadingType, float> { { ReadingType.C, 0.0889f } });
                Assert.Equal(ReadingStatus.NotApplicable, awsD.GetReadingValue().Status);
            }
        }

        [Fact]
        public void AHardnessDepthWithNoOutputParameterIsNotShownAsNormal()
        {
            using (var environment = new ModelEnvironment())
            {
                // A cycle without the C-scan's first output parameter: no value, not a normal 0.
                ChooseReadingsInAcquisition(environment);
                var hardness = CreateReadingAccessor(environment, ReadingType.ReferenceHardness);
                WriteCScanCycle(environment);
                Assert.Equal(ReadingStatus.NotApplicable, hardness.GetReadingValue().Status);
            }
        }

        [Fact]
        public void TheErsReadingOfAPhasedArrayGroupIsMadeAndNotApplicableUntilDgsIsCalibrated()
        {
            using (var environment = new ModelEnvironment())
            {
                // Its half path in metres to millimetres takes the velocity in m/s and the
                // refracted angle in degrees.
                ChooseReadingsInAcquisition(environment);
                var ers = CreateReadingAccessor(environment, ReadingType.ERS);
                Assert.Equal(ReadingStatus.NotApplicable, ers.GetReadingValue().Status);
            }
        }

        [Fact]
        public void TheErsOfASingleMatrixArrayProbeIsNotSizedAsADualProbe()
        {
            using (var environment = new ModelEnvironment())
            {
                // A single probe goes through the flat-bottom-hole calculation, not the dual
                // probes' square root of the amplitude ratio.
                var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
                group.InternalProbeAssembly.InternalPulser.ProbeConfiguration = ProbeConfigurationType.SingleMatrixArray;
                ChooseReadingsInAcquisition(environment);
                var ers = CreateReadingAccessor(environment, ReadingType.ERS);
                Assert.False((bool)typeof(ErsReadingAccessor).GetMethod("ProbeIsDual", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ers, null));
            }
        }

        /// <summary>
        /// Goes into acquisition, shows the layout as the display does (which configures the
        /// readings of the current group) and chooses the readings.
        /// </summary>
        private static IReadingsSettings ChooseReadingsInAcquisition(ModelEnvironment environment)
        {
            environment.StateMachine.StartAcquisition(true);
            LayoutUtils.ShowLayout(environment.Controller.DisplaySettings.Layout.Selected.Value);
            ModelEnvironment.RunDispatcherQueue();
            var settings = environment.Controller.ReadingsSettings;
            settings.ReadingsSetter.SetCurrentReadings(Readings);
            return settings;
        }

        /// <summary>
        /// Hands the readings' C-scan configuration one cycle, as the pipeline hands it: gate A's
        /// amplitude at 15.864 % and its echo at 20.829 mm of sound path, 15.956 mm deep on the 40°
        /// beam (20.829·cos 40°), in a 25 mm thick part, its IW position at 5.7 mm; positions in
        /// metres. The readings are updated on the user-interface thread.
        /// </summary>
        private static void WriteCScanCycle(ModelEnvironment environment)
        {
            var values = new Dictionary<ReadingType, float>
            {
                { ReadingType.APercent, 15.864f }, { ReadingType.Amplitude, 15.864f }, { ReadingType.GatedAmplitude, 15.864f },
                { ReadingType.SoundPath, 0.020829f }, { ReadingType.Material_Path, 0.020829f },
                { ReadingType.Depth, 0.015956f }, { ReadingType.CScanZ, 0.015956f }, { ReadingType.Thickness, 0.025f }, { ReadingType.IW, 0.0057f },
            };
            WriteCScanCycle(environment, values);
        }

        /// <summary>
        /// The current group's accessor of one reading, as the readings' factory makes it over the
        /// acquisition's C-scan samples.
        /// </summary>
        private static ReadingAccessor CreateReadingAccessor(ModelEnvironment environment, ReadingType reading)
        {
            var acquisition = (AcquisitionController)environment.Controller.AcquisitionController;
            var group = (IInternalGroup)environment.Controller.Devices.Items[0].Groups[0];
            return new ReadingAccessorFactory(acquisition, acquisition, group, null, null, null, null, environment.Controller.DisplaySettings.PercentageMode).CreateReadingAccessor(reading);
        }

        /// <summary>
        /// Hands the readings' C-scan configuration a cycle with these values only.
        /// </summary>
        private static void WriteCScanCycle(ModelEnvironment environment, Dictionary<ReadingType, float> values)
        {
            var configuration = environment.Core.DataPipeline.DataConfigurationCollection
                .Single(c => c.SingleContextCScanDatas.Any(d => d.Configurations.ContainsKey(new CScanDataIdentifier(ReadingType.Thickness))));
            int groupDataId = configuration.SingleContextCScanDatas.First(d => d.Configurations.ContainsKey(new CScanDataIdentifier(ReadingType.Thickness))).GroupDataID;
            WriteCScanCycle(configuration, groupDataId, values);
        }

        private static void WriteCScanCycle(DataConfiguration configuration, int groupDataId, Dictionary<ReadingType, float> values)
        {
            var cscans = new BunchedCScanDataCollectionByContext(new CalibrationTests.EnvelopeSource(), UnitType.None, DataType.Amplitude, groupDataId);
            foreach (var reading in values.Keys)
            {
                cscans.Add(new CScanDataIdentifier(reading));
            }
            cscans.UpdateSharedMemory();
            foreach (var value in values)
            {
                var element = cscans.GetConcreteElement(new CScanDataIdentifier(value.Key));
                element.IsSynchronized = true;
                element.IsDetected = true;
                element.Value = value.Value;
            }
            var cycle = new BusinessCycleData();
            cycle.CScans.Add(cscans);
            configuration.CycleHandler(cycle);
            ModelEnvironment.RunDispatcherQueue();
        }
    }
}
