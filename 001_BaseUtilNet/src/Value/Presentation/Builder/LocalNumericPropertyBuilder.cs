using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Builds a <see cref="NumericProperty{T}"/> together with the bounded value it presents. The
    /// value is kept in the source unit and shown in the target unit; the increments and decimal
    /// digits given for a unit apply while the property shows that unit.
    /// </summary>
    public class LocalNumericPropertyBuilder<T> where T : IComparable
    {
        private readonly BoundedValueBuilder<T> _valueBuilder;
        private readonly List<UnitParameters> _unitParameters = new List<UnitParameters>();
        private UnitType _sourceUnit;
        private UnitType _targetUnit;
        private IUnitConverter<T> _unitConverter;
        private IObservableValue<UnitType> _targetUnitSource;
        private Color _color;
        private bool _isReadOnly;

        public LocalNumericPropertyBuilder([CallerMemberName] string ownerName = null)
        {
            _valueBuilder = new BoundedValueBuilder<T>(ownerName);
            Reset();
        }

        public Action<string> LogHandler
        {
            get => _valueBuilder.LogHandler;
            set => _valueBuilder.LogHandler = value;
        }

        public INotificationLock NotificationLock
        {
            get => _valueBuilder.NotificationLock;
            set => _valueBuilder.NotificationLock = value;
        }

        public string OwnerName
        {
            get => _valueBuilder.OwnerName;
            set => _valueBuilder.OwnerName = value;
        }

        public LocalNumericPropertyBuilder<T> Reset()
        {
            _valueBuilder.Reset();
            _unitParameters.Clear();
            _sourceUnit = UnitType.None;
            _targetUnit = UnitType.None;
            _unitConverter = null;
            _targetUnitSource = null;
            _color = new Color();
            _isReadOnly = false;
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetBoundary(T minimum, T maximum)
        {
            _valueBuilder.SetFullBoundary(minimum, maximum);
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetBoundary(Func<T> minimumGetter, Func<T> maximumGetter)
        {
            _valueBuilder.SetDelegatedBoundary(minimumGetter, maximumGetter);
            return this;
        }

        /// <summary>
        /// Read-only to the property's users; the value itself stays writable by its owner.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetReadOnly(bool value)
        {
            _isReadOnly = value;
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            _valueBuilder.SetReadOnly(readOnlyAccessor);
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetValue(T value)
        {
            _valueBuilder.SetValue(value);
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetValue(Func<T> valueGetter, Action<T> valueSetter)
        {
            _valueBuilder.SetValue(valueGetter, valueSetter);
            return this;
        }

        /// <summary>
        /// The callback gets (new value, old value) after each write.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetCallback(Action<T, T> callback)
        {
            _valueBuilder.SetCallback(callback);
            return this;
        }

        /// <summary>
        /// The value is kept and shown in unit.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetUnit(UnitType unit)
        {
            return SetUnit(unit, unit);
        }

        public LocalNumericPropertyBuilder<T> SetUnit(UnitType sourceUnit, UnitType targetUnit)
        {
            _sourceUnit = sourceUnit;
            _targetUnit = targetUnit;
            _targetUnitSource = null;
            return this;
        }

        /// <summary>
        /// The value is kept in sourceUnit and shown in the unit of targetUnitSource, which the
        /// property follows when it changes.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetUnit(UnitType sourceUnit, IObservableValue<UnitType> targetUnitSource)
        {
            _sourceUnit = sourceUnit;
            _targetUnitSource = targetUnitSource ?? throw new ArgumentNullException(nameof(targetUnitSource));
            _targetUnit = targetUnitSource.Value;
            return this;
        }

        /// <summary>
        /// The value moves by steps of resolution.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetResolution(T resolution)
        {
            _valueBuilder.SetFixedResolution(resolution);
            return this;
        }

        public LocalNumericPropertyBuilder<T> SetColor(Color color)
        {
            _color = color;
            return this;
        }

        /// <summary>
        /// Converts between the source unit and the shown unit instead of the unit table; the
        /// property shows the converter's target unit.
        /// </summary>
        public LocalNumericPropertyBuilder<T> SetUnitConverter(IUnitConverter<T> unitConverter)
        {
            _unitConverter = unitConverter ?? throw new ArgumentNullException(nameof(unitConverter));
            return this;
        }

        /// <summary>
        /// A later entry for the same unit replaces the earlier one.
        /// </summary>
        internal void StoreUnitParameters(UnitType unit, IEnumerable<T> increments, T defaultIncrement, int decimalDigits)
        {
            _unitParameters.RemoveAll(parameters => parameters.Unit == unit);
            _unitParameters.Add(new UnitParameters(unit, increments.ToList(), defaultIncrement, decimalDigits));
        }

        public NumericProperty<T> BuildResult(string debugName = null)
        {
            var value = _valueBuilder.SetUnitType(_sourceUnit).BuildResult(debugName);
            var targetUnit = _targetUnitSource?.Value ?? _targetUnit;
            var converter = _unitConverter ?? new UnitConverter<T>(targetUnit, _sourceUnit);
            // With a unit source the property follows it, and stops following it when disposed.
            var property = new NumericPropertyBuilder<T>.SourceNumericProperty(value, _targetUnitSource, converter, null, NotificationLock, OwnerName)
            {
                DebugInformation = value.DebugInformation,
                Color = _color,
                IsReadOnly = _isReadOnly
            };

            var unitParameters = _unitParameters.ToList();
            ApplyUnitParameters(property, unitParameters);
            property.NumericPropertyUnitChanged += (sender, e) => ApplyUnitParameters(property, unitParameters);
            return property;
        }

        private static void ApplyUnitParameters(NumericProperty<T> property, IEnumerable<UnitParameters> unitParameters)
        {
            var parameters = unitParameters.FirstOrDefault(candidate => candidate.Unit == property.Unit);
            if (parameters != null)
                property.UpdateUnitParameters(parameters.Unit, parameters.Increments, parameters.DefaultIncrement, parameters.DecimalDigits);
        }

        private sealed class UnitParameters
        {
            public UnitParameters(UnitType unit, IReadOnlyList<T> increments, T defaultIncrement, int decimalDigits)
            {
                Unit = unit;
                Increments = increments;
                DefaultIncrement = defaultIncrement;
                DecimalDigits = decimalDigits;
            }

            public UnitType Unit { get; }
            public IReadOnlyList<T> Increments { get; }
            public T DefaultIncrement { get; }
            public int DecimalDigits { get; }
        }
    }
}
