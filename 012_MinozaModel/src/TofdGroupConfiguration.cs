/*
 * Sets up a TOFD ultrasound group from the specimen. Configure writes target distances into the
 * group's conventional formation settings. ConfigureCursors places the reference and measure
 * cursors at the expected arrival times of the lateral wave and the back wall echo. Probe
 * separation is converted to meters once, at construction, and all computations run in meters,
 * meters per second and seconds before each result is converted to its property's unit. The two
 * public methods do not depend on each other.
 */
using System;
using Minoza.Model.Position;
using Minoza.Model.Data;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model
{
    /// <summary>
    /// Configures a TOFD group
    /// </summary>
    public class TofdGroupConfiguration
    {
        private readonly IGroup _utGroup;
        private readonly ISpecimen _specimen;
        private readonly double _probeCenterSeparationInMeters;
        private readonly ICursorPositions _cursorPositions;

        public TofdGroupConfiguration(IGroup group, ISpecimen specimen, ICursorPositions cursorPositions)
        {
            _utGroup = group;
            _specimen = specimen;
            _probeCenterSeparationInMeters = UnitUtils.Convert(_utGroup.SourceProbeAssembly.Value.ProbeSeparation.Value, _utGroup.SourceProbeAssembly.Value.ProbeSeparation.Unit, UnitType.Meter);
            _cursorPositions = cursorPositions;
        }

        /// <summary>
        /// Configures a TOFD group
        /// </summary>
        public void Configure()
        {
            // Nothing is written when the material has no usable shear velocity.
            if (!IsShearWaveVelocityValid())
                return;

            ConfigureTofdRTofdM();
        }

        private bool IsShearWaveVelocityValid()
        {
            if (!_specimen.CurrentMaterial.HasShearVelocity.Value)
                return false;

            // The material must declare a shear velocity, and its magnitude after conversion must
            // exceed 0.5 m/s.
            return Math.Abs(ConvertVelocityInMetersPerSecond(_specimen.CurrentMaterial.ShearWaveVelocity)) > 0.5;
        }

        public void ConfigureCursors()
        {
            // The accessor pair is disposed when the block ends.
            using (var positionPair = _cursorPositions.CreateAccessorPair(AxisType.Ultrasound, _utGroup.ID))
            {
                var positionLateralWaveInSeconds = GetPositionLateralWaveInSeconds(_specimen, _probeCenterSeparationInMeters);
                positionPair.Reference.Value = ConvertSecondsInNumericPropertyUnit(positionLateralWaveInSeconds, positionPair.Reference.Unit);

                var positionBackWallLongiInSeconds = GetPositionBackWallLongiInSeconds(_specimen, _probeCenterSeparationInMeters);
                positionPair.Measure.Value = ConvertSecondsInNumericPropertyUnit(positionBackWallLongiInSeconds, positionPair.Measure.Unit);
            }
        }

        private void ConfigureTofdRTofdM()
        {
            // The entry point distance is set to zero and the backwall distance to the specimen
            // thickness, converted to the property's own unit.
            _utGroup.FormationSettings.Conventional.Value.TofdTargetEntryPointDistance.Value = 0;
            _utGroup.FormationSettings.Conventional.Value.TofdTargetBackwallDistance.Value = UnitUtils.Convert(GetThicknessInMeters(_specimen), UnitType.Meter, _utGroup.FormationSettings.Conventional.Value.TofdTargetBackwallDistance.Unit);
        }

        private static double GetPositionLateralWaveInSeconds(ISpecimen specimen, double probeCenterSeparationInMeters)
        {
            // Example: a 0.1 m separation at 5900 m/s gives about 16.95 µs.
            return probeCenterSeparationInMeters / ConvertVelocityInMetersPerSecond(specimen.CurrentMaterial.LongitudinalWaveVelocity);
        }

        private static double ConvertVelocityInMetersPerSecond(INumericProperty<double> velocity)
        {
            return UnitUtils.Convert(velocity.Value, velocity.Unit, UnitType.MeterPerSecond);
        }

        private static double GetPositionBackWallLongiInSeconds(ISpecimen specimen, double probeCenterSeparationInMeters)
        {
            // Total V path, down to the back wall and up to the receiver. With separation 0.1 m,
            // thickness 0.02 m and 5900 m/s, sqrt(0.01 + 0.0016) ≈ 0.1077 m, which takes about
            // 18.25 µs.
            return Math.Sqrt(probeCenterSeparationInMeters * probeCenterSeparationInMeters + 4d * GetThicknessInMeters(specimen) * GetThicknessInMeters(specimen)) / ConvertVelocityInMetersPerSecond(specimen.CurrentMaterial.LongitudinalWaveVelocity);
        }

        private static double GetThicknessInMeters(ISpecimen specimen)
        {
            INumericProperty<double> thickness;
            // Bars use their radius, and pipes and curved plates use the pipe thickness; any other
            // part type falls back to the plate thickness.
            switch (specimen.PartType.Value)
            {
                case PartType.Bar:
                    thickness = specimen.Bar.Radius;
                    break;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    thickness = specimen.Pipe.Thickness;
                    break;
                default:
                    thickness = specimen.Plate.Thickness;
                    break;
            }
            return UnitUtils.Convert(thickness.Value, thickness.Unit, UnitType.Meter);
        }

        private static double ConvertSecondsInNumericPropertyUnit(double valueInSeconds, UnitType unit)
        {
            return UnitUtils.Convert(valueInSeconds, UnitType.Second, unit);
        }
    }
}
