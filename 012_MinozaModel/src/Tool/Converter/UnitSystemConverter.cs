/*
 * Converts distances from a fixed source unit into the application's current distance unit and
 * keeps following that unit. A trigger on Units.Instance.DistanceUnitType updates the converter's
 * target and raises UnitSystemChanged, so dependants can rescale. Dispose must be called to stop
 * listening.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Tool.Converter
{
    internal class UnitSystemConverter : IDisposable
    {
        private readonly UnitConverter<double> _distanceConverter;
        private readonly PropertyChangeActionTrigger _actionTrigger;

        public EventHandler UnitSystemChanged;

        public UnitSystemConverter(UnitType sourceUnit)
        {
            _distanceConverter = new UnitConverter<double>(Units.Instance.DistanceUnitType.Value, sourceUnit);
            _actionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Units.Instance.DistanceUnitType, HandleDistanceUnitTypeChange);
        }

        public TransformationMatrix CreateScaleTransform()
        {
            // Converting one source unit gives the factor used on all three axes. With a factor of
            // 10, a point at (1, 2, 3) maps to (10, 20, 30).
            double scale = _distanceConverter.Convert(1);
            return TransformationMatrix.CreateScale(new Vector(scale, scale, scale));
        }

        public double ScalePosition(float position)
        {
            return _distanceConverter.Convert(position);
        }

        public double ScalePosition(double position)
        {
            return _distanceConverter.Convert(position);
        }

        public void Dispose()
        {
            _actionTrigger?.Dispose();
        }

        private void HandleDistanceUnitTypeChange(UnitType unitType)
        {
            _distanceConverter.TargetUnit = unitType;
            UnitSystemChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
