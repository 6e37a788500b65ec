/*
 * Combines two numeric properties into one editable value. Only Value uses the tolerance, so
 * limits, increments and stepping act on the raw source. The constructor subscribes to change
 * notifications from both properties and Dispose removes both subscriptions. Each notification is
 * re-raised with this object as sender and the original event args.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// Wraps a numeric property and reports its value shifted by a tolerance scaled by a fixed
    /// factor; writes remove that shift, and every other member goes straight to the source.
    /// </summary>
    internal sealed class NumericPropertyWithTolerance : INumericProperty<double>, IDisposable
    {
        private readonly INumericProperty<double> _sourceProperty;
        private readonly INumericProperty<double> _toleranceProperty;
        /// <summary>
        /// Fixed at construction: -1 subtracts the tolerance and 1 adds it, while 0 makes Value a
        /// pass-through.
        /// </summary>
        private readonly double _factor;

        public Color Color
        {
            get { return _sourceProperty.Color; }
        }
        /// <summary>
        /// Unlike NumericPropertyDecorator, there is no local override; the source's digit count is
        /// always used.
        /// </summary>
        public int DecimalDigits
        {
            get { return _sourceProperty.DecimalDigits; }
        }
        public double Increment
        {
            get
            {
                return _sourceProperty.IncrementsChoice.Value;
            }
            set
            {
                _sourceProperty.IncrementsChoice.Value = value;
            }
        }

        public System.Collections.Generic.IReadOnlyList<double> Increments
        {
            get { return _sourceProperty.IncrementsChoice.AvailableValues; }
        }
        public IChoiceProperty<double> IncrementsChoice
        {
            get { return _sourceProperty.IncrementsChoice; }
        }

        IReadOnlyChoiceProperty<double> IReadOnlyNumericProperty<double>.IncrementsChoice
        {
            get { return IncrementsChoice; }
        }

        /// <summary>
        /// Availability follows only the source's availability; the tolerance property has no
        /// effect on it.
        /// </summary>
        public bool IsAvailable
        {
            get { return _sourceProperty.IsAvailable; }
        }
        public bool IsReadOnly
        {
            get { return _sourceProperty.IsReadOnly; }
        }
        /// <summary>
        /// The source's raw limit, not shifted by the tolerance; with a source maximum of 100, a
        /// tolerance of 2 and a factor of -1, Value reaches at most 98 while this reports 100.
        /// </summary>
        public double Maximum
        {
            get { return _sourceProperty.Maximum; }
        }
        public double Minimum
        {
            get { return _sourceProperty.Minimum; }
        }
        public UnitType Unit
        {
            get
            {
                return _sourceProperty.Unit;
            }
            set
            {
                _sourceProperty.Unit = value;
            }
        }

        public double Value
        {
            get
            {
                // With source 10, tolerance 2 and factor -1 this returns 8, and writing 8 stores
                // 10 in the source, so a read-back yields 8.
                return _sourceProperty.Value + _toleranceProperty.Value * _factor;
            }
            set
            {
                // With a tolerance of 2 and a factor of 1, writing 5 stores 3 in the source.
                _sourceProperty.Value = value - _toleranceProperty.Value * _factor;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NumericPropertyWithTolerance(INumericProperty<double> sourceProperty, INumericProperty<double> toleranceProperty, double factor)
        {
            if (sourceProperty == null)
                throw new ArgumentNullException("sourceProperty");
            if (toleranceProperty == null)
                throw new ArgumentNullException("toleranceProperty");

            _sourceProperty = sourceProperty;
            _toleranceProperty = toleranceProperty;
            _factor = factor;

            // Both properties are subscribed, so a change to either one reaches this object's
            // listeners.
            _sourceProperty.PropertyChanged += OnSourceOrTolerancePropertyChanged;
            _toleranceProperty.PropertyChanged += OnSourceOrTolerancePropertyChanged;
        }

        public void Dispose()
        {
            _sourceProperty.PropertyChanged -= OnSourceOrTolerancePropertyChanged;
            _toleranceProperty.PropertyChanged -= OnSourceOrTolerancePropertyChanged;
        }
        public void DecrementValue(int delta = 1)
        {
            _sourceProperty.DecrementValue(delta);
        }
        /// <summary>
        /// The source moves by its own increment; since the tolerance is unchanged, Value shifts by
        /// the same step.
        /// </summary>
        public void IncrementValue(int delta = 1)
        {
            _sourceProperty.IncrementValue(delta);
        }

        private void OnSourceOrTolerancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A local copy keeps a handler removed between the check and the call from causing a
            // null invocation.
            var tmpPropertyChanged = PropertyChanged;
            if (tmpPropertyChanged != null)
                tmpPropertyChanged(this, e);
        }
    }
}
