/*
 * Numeric property that adds limits, a step size, a list of step choices and a digit count to
 * SimpleValueProperty. Minimum and Maximum come from delegates in the stored unit and pass through
 * ConvertBack on each read, like Value. The step list lives in a nested SimpleChoiceProperty whose
 * value is this object's Increment. UpdateUnitParameters applies a whole UnitParameters preset,
 * notifying listeners of each part that changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Value.Presentation;
using UnitType= BaseUtil.Net.Unit.UnitType;

namespace Minoza.Model.Tool
{
    public class SimpleNumericProperty<T> : SimpleValueProperty<T>, INumericProperty<T>
    {
        /// <summary>
        /// Read and written by the nested choice's delegates, so picking a step there sets this
        /// field through the Increment setter.
        /// </summary>
        private T _increment;
        private readonly Func<T> _getMinimum;
        private readonly Func<T> _getMaximum;
        private int _decimalDigits;
        private readonly SimpleChoiceProperty<T> _incrementsChoice;

        public T Increment
        {
            get => _increment;
            set
            {
                _increment = value;
                RaisePropertyChanged(PropertiesChangedEventArgs.IncrementPropertyChangedEventArgs);
            }
        }

        public IReadOnlyList<T> Increments
        {
            get => _incrementsChoice.AvailableValues;
            set
            {
                 _incrementsChoice.ChangeAvailableValues(value);
                RaisePropertyChanged(PropertiesChangedEventArgs.IncrementsPropertyChangedEventArgs);
            }
        }

        public int DecimalDigits
        {
            get => _decimalDigits;
            set
            {
                _decimalDigits = value;
                RaisePropertyChanged(PropertiesChangedEventArgs.DecimalDigitsPropertyChangedEventArgs);
            }
        }
        /// <summary>
        /// Minimum and Maximum depend on the converter, so besides the base's Value notification
        /// both limits are announced.
        /// </summary>
        public override IConverter<T, T> Converter
        {
            get => base.Converter;
            set
            {
                base.Converter = value;
                RaisePropertyChanged(PropertiesChangedEventArgs.MinimumPropertyChangedEventArgs);
                RaisePropertyChanged(PropertiesChangedEventArgs.MaximumPropertyChangedEventArgs);
            }
        }
        public T Minimum => Converter.ConvertBack(_getMinimum());
        public T Maximum => Converter.ConvertBack(_getMaximum());
        public IChoiceProperty<T> IncrementsChoice => _incrementsChoice;
        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => _incrementsChoice;
        
        /// <summary>
        /// unitParameters is dereferenced here, so it must not be null; its members are read one by
        /// one into the other constructor.
        /// </summary>
        public SimpleNumericProperty(Func<T> getValue, Action<T> setValue, Func<T> getMinimum, Func<T> getMaximum, Func<bool> isReadonly, UnitParameters<T> unitParameters, Color color = default(Color))
            : this(getValue, setValue, getMinimum, getMaximum, isReadonly, unitParameters.Unit, unitParameters.DecimalDigits, unitParameters.Increment, unitParameters.Increments,color, unitParameters.Converter)
        {
        }

        public SimpleNumericProperty(Func<T> getValue, Action<T> setValue, Func<T> getMinimum, Func<T> getMaximum, Func<bool> isReadonly, UnitType unit, int decimalDigits, T increment, IReadOnlyList<T> increments, Color color = default(Color), IConverter<T, T> converter = null)
            : base(getValue, setValue, isReadonly, unit, color, converter)
        {
            _getMinimum = getMinimum;
            _getMaximum = getMaximum;
            _decimalDigits = decimalDigits;
            _increment = increment;
            // Null increments become an empty array, and the nested choice is never read-only.
            _incrementsChoice = new SimpleChoiceProperty<T>(() => Increment, v => Increment = v, increments ?? Array.Empty<T>(), () => false);
        }

        /// <summary>
        /// Stepping the value isn't offered: DecrementValue and IncrementValue both throw
        /// NotSupportedException.
        /// </summary>
        public void DecrementValue(int delta = 1)
        {
            throw new System.NotSupportedException();
        }

        public void IncrementValue(int delta = 1)
        {
            throw new System.NotSupportedException();
        }

        public void NotifyMinimumPropertyChanged()
        {
            RaisePropertyChanged(PropertiesChangedEventArgs.MinimumPropertyChangedEventArgs);
        }

        public void NotifyMaximumPropertyChanged()
        {
            RaisePropertyChanged(PropertiesChangedEventArgs.MaximumPropertyChangedEventArgs);
        }

        /// <summary>
        /// Limits are announced first, then Value and IsReadOnly through the base.
        /// </summary>
        public override void NotifyAllPropertyChanged()
        {
            NotifyMinimumPropertyChanged();
            NotifyMaximumPropertyChanged();
            base.NotifyAllPropertyChanged();
        }

        public void UpdateUnitParameters(UnitParameters<T> unitParameters)
        {
            // Null leaves every setting as it is. Example, switching from the millimeter preset to
            // the inch one: Unit Millimeter becomes Inch, the list is replaced, Increment 1
            // becomes 0.5, DecimalDigits 2 becomes 3, and the converter becomes InchToMeter.
            if (unitParameters == null) return;
            if(Unit != unitParameters.Unit)
            {
                Unit = unitParameters.Unit;
            }
            // A null list keeps the current increments, and SequenceEqual skips the notification
            // when the values match.
            if(unitParameters.Increments != null && !Increments.SequenceEqual(unitParameters.Increments))
            {
                Increments = unitParameters.Increments;
            }

            if(!Increment.Equals(unitParameters.Increment))
            {
                Increment = unitParameters.Increment;
                // The nested choice's value is Increment, but the setter notifies only this
                // object, so the choice's listeners are told separately.
                _incrementsChoice.NotifyValuePropertyChanged();
            }
            if(DecimalDigits != unitParameters.DecimalDigits)
            {
                DecimalDigits = unitParameters.DecimalDigits;
            }
            // Assigned on every call, even when unchanged, so Value, Minimum and Maximum are
            // announced each time; null becomes a NullConverter in the base.
            Converter = unitParameters.Converter;
        }
    }
}
