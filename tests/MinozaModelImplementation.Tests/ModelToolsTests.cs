using System;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class ModelToolsTests
    {
        [Fact]
        public void TheUnitAndGeometryToolsConvertTimeScaleZoomSkewAndWaveSetsAndTheImperialSystemShowsInches()
        {
            var velocity = new BoundedValueBuilder<double>().SetValue(5900.0).SetUnitType(UnitType.MeterPerSecond).BuildResult("Velocity");
            var timeToDistance = new TimeToDistanceConverter(UnitType.Millimeter, UnitType.Microsecond, velocity);
            Assert.Equal(59.0, timeToDistance.Convert(10.0), 6);
            Assert.Equal(5.0, timeToDistance.ConvertBack(29.5), 6);

            Assert.True(SkewUtils.IsIndexAligned(270));
            Assert.True(SkewUtils.IsProbeInverted(180));
            Assert.False(SkewUtils.IsProbeInverted(90));

            var scaled = new Point(0.025, 0, 0).Transform(MatrixUtils.CreateDisplayUnitTransformationMatrix(UnitType.Meter));
            Assert.Equal(25.0, scaled.X, 6);

            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(0, 100, 4, 0.25, out var zoomedStart, out var zoomedEnd);
            Assert.Equal(18.75, zoomedStart, 6);
            Assert.Equal(43.75, zoomedEnd, 6);
            Assert.Equal(4.0, ZoomPanUtils.CalculateZoomFactor(0, 100, zoomedStart, zoomedEnd), 6);
            Assert.Equal(0.25, ZoomPanUtils.CalculatePanFactor(0, 100, zoomedStart, zoomedEnd), 6);

            Assert.Equal(Tuple.Create(WaveTypeSet.Longitudinal, WaveTypeSet.Longitudinal), ModelEnumsConverter.WaveTypeSetsConverter.Convert(WaveTypeSets.LL));
            Assert.Equal(WaveTypeSets.TT, ModelEnumsConverter.WaveTypeSetsConverter.ConvertBack(Tuple.Create(WaveTypeSet.Shear, WaveTypeSet.Shear)));

            // The imperial system shows an encoder tolerance of 2.54 mm as 0.1 in and the group's
            // 3240 m/s (3.24 mm/us) as 3.24 / 25.4 = 0.1276 in/us; metric again gives them back.
            using (var environment = new ModelEnvironment())
            {
                var tolerance = ((Inspection)environment.Controller.Inspection).Encoders.Values.First().Tolerance;
                var groupVelocity = environment.Controller.Devices.Items[0].Groups[0].Velocity.TotalVelocity;
                tolerance.Value = 2.54;
                // A DGS editor opened and closed before the switch no longer follows the unit.
                ((IDisposable)environment.Controller.Devices.Items[0].Groups[0].CreateDgsEditor()).Dispose();
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    Assert.Equal(UnitType.Inch, tolerance.Unit);
                    Assert.Equal(0.1, tolerance.Value, 6);
                    Assert.Equal(UnitType.InchPerMicrosecond, groupVelocity.Unit);
                    Assert.Equal(0.1276, groupVelocity.Value, 4);
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                Assert.Equal(2.54, tolerance.Value, 6);
                Assert.Equal(UnitType.MeterPerSecond, groupVelocity.Unit);
                Assert.Equal(3240, groupVelocity.Value, 6);
            }
        }

        /// <summary>
        /// The A-scan's reference line 5 % under an 80 % reference amplitude, dragged to 70 %, moves
        /// the reference to 75 %, and the line shows 70 %.
        /// </summary>
        [Fact]
        public void AReferenceLineOffsetByItsToleranceMovesTheReferenceAsFarAsItIsDragged()
        {
            BaseUtil.Net.Value.Presentation.INumericProperty<double> Percent(double value) => PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().Reset()
                .SetSourceValue(new BoundedValueBuilder<double>().SetFullBoundary(0, 100).SetUnitType(UnitType.Percent).SetValue(value).BuildResult())
                .SetUnit(UnitType.Percent).AddUnitParameters(UnitType.Percent, new[] { 1.0 }, 1, 0).BuildResult("Percent");
            var reference = Percent(80);
            var line = new NumericPropertyWithTolerance(reference, Percent(5), -1);
            line.Value = 70;
            Assert.Equal(75, reference.Value, 6);
            Assert.Equal(70, line.Value, 6);
        }

        /// <summary>
        /// The file access timings (019's Statistics) are kept in these statistics; its instance
        /// exists only when an ini beside the running executable enables it.
        /// </summary>
        [Fact]
        public void ThreeValuesAddedGiveTheirMinimumMaximumAndMean()
        {
            var stats = new SimpleStats("LoadSetup");
            stats.Add(4.0);
            stats.Add(1.0);
            stats.Add(7.0);

            var value = stats.Get();
            Assert.Equal(3, value.GlobalCount);
            Assert.Equal(1.0, value.GlobalMin, 6);
            Assert.Equal(7.0, value.GlobalMax, 6);
            Assert.Equal(4.0, value.GlobalMean, 6);
        }

        /// <summary>
        /// A sectorial group's C-scan (scan and angle axes) whose group turns linear shows the
        /// volumetric scan and index axes, as a linear group's C-scan does.
        /// </summary>
        [Fact]
        public void ACScanWhoseGroupTurnsLinearRebuildsItsAxesAsVolumetricScanAndIndex()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var display = environment.Controller.DisplaySettings;
                display.LayoutId.Value = LayoutType.ABCS;
                LayoutUtils.ShowLayout(display.Layout.Selected.Value);
                var axes = display.Layout.Selected.Value.GetScansOfType<ICScan>().Single().DisplayAxes.DataAxes;
                Assert.Equal(new[] { AxisType.Scan, AxisType.Angle }.OrderBy(type => type), axes.Keys.OrderBy(type => type));
                environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Type.Value = Minoza.Model.UltrasoundTechnology.FormationType.Linear;
                Assert.Equal(new[] { AxisType.VolumetricScan, AxisType.VolumetricIndex }.OrderBy(type => type), axes.Keys.OrderBy(type => type));
            }
        }

        /// <summary>
        /// A decorator built without a set transform shows the wrapped 10 doubled as 20; the 20
        /// written back, as a binding does, leaves the wrapped 10 unchanged.
        /// </summary>
        [Fact]
        public void ADecoratorWithoutASetTransformLeavesTheWrappedValueUnchangedWhenItsValueIsWrittenBack()
        {
            double value = 10;
            var property = new SimpleNumericProperty<double>(() => value, v => value = v, () => -1000, () => 1000, () => false, new UnitParameters<double>());
            var decorator = new TransformingNumericPropertyDecorator<double>(property, v => 2 * v);
            Assert.Equal(20, decorator.Value, 6);
            decorator.Value = decorator.Value;
            Assert.Equal(10, property.Value, 6);
        }
    }
}
