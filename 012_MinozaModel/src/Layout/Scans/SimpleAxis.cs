/*
 * Holds an axis start and range behind two numeric properties whose getters return private fields.
 * UpdateLimits changes those fields and raises a value notification only for an actual change,
 * while keeping the range at 0.01 or more. The unit of both properties can be changed with or
 * without new limits.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using BaseUtil.Net.Math;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class SimpleAxis
    {
        private readonly SimpleNumericProperty<double> _start;
        private readonly SimpleNumericProperty<double> _range;
        private double _startValue;
        private double _rangeValue;

        public INumericProperty<double> Start { get { return _start; } }
        public INumericProperty<double> Range { get { return _range; } }

        public SimpleAxis(UnitType unit)
        {
            _start = CreateStart(unit); 
            _range = CreateRange(unit);
        }

        public void UpdateLimits(double start, double range)
        {
            // The field is written before notifying, so listeners reading Value get the new start.
            // Nearly equal values raise no notification.
            if (!Comparison.AreApproximatelyEqual(_startValue, start))
            {
                _startValue = start;
                _start.NotifyValuePropertyChanged();
            }
            // A range below 0.01 always notifies and is stored as 0.01. For example, passing 0
            // stores 0.01, and it notifies on every such call, even when 0.01 is already stored.
            if (!Comparison.AreApproximatelyEqual(_rangeValue, range) || range < 0.01)
            {
                _rangeValue = Math.Max(range, 0.01);
                _range.NotifyValuePropertyChanged();

            }
        }

        public void UpdateUnit(UnitType unit, double start, double range)
        {
            // Units are set before UpdateLimits, so listeners notified of new limits already see
            // the new unit.
            _start.Unit = unit;
            _range.Unit = unit;
            UpdateLimits(start, range);
        }

        /// <summary>
        /// Changes only the unit and raises no value notification.
        /// </summary>
        public void UpdateUnit(UnitType unit)
        {
            _start.Unit = unit;
            _range.Unit = unit;
        }

        private SimpleNumericProperty<double> CreateStart(UnitType unit)
        {
            return CreateSimpleNumericProperty(unit, GetStart);
        }

        private SimpleNumericProperty<double> CreateRange(UnitType unit)
        {
            return CreateSimpleNumericProperty(unit, GetRange);
        }

        private static SimpleNumericProperty<double> CreateSimpleNumericProperty(UnitType unit, Func<double> getter)
        {
            // The getter supplied here is the only link to the stored value; values change through
            // UpdateLimits rather than through the property.
            return new SimpleNumericProperty<double>(getter, null, null, null, () => true,
                                                     new UnitParameters<double>(unit));
        }

        private double GetStart()
        {
            return _startValue;
        }

        private double GetRange()
        {
            return _rangeValue;
        }
    }
}
