using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class ModelToolsTests
    {
        [Fact]
        public void TheUnitAndGeometryToolsConvertTimeScaleZoomSkewAndWaveSets()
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
    }
}
