using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Id;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Builds a <see cref="NumericProperty{T}"/> over an existing bounded value. The value is shown
    /// in the display unit (fixed, or following a unit source); the increments and decimal digits
    /// given for a unit apply while the property shows that unit. Diagnostic, logging and lock
    /// settings survive a Reset.
    /// </summary>
    public class NumericPropertyBuilder<T> where T : IComparable
    {
        private readonly DiagnosticBuilder _diagnosticBuilder;
        private readonly LogHandlerBuilder _logHandlerBuilder;
        private readonly BasePropertyBuilder _basePropertyBuilder;
        private readonly List<UnitParameters> _unitParameters = new List<UnitParameters>();
        private UnitType? _unit;
        private IObservableValue<UnitType> _unitSource;
        private IUnitConverter<T> _unitConverter;
        private IReadOnlyList<T> _increments;
        private IIncrementer<T> _incrementer;
        private int? _decimalDigits;
        private Action<T> _delegatedSetter;
        private bool _overrideBoundedValueReadOnly;
        private Action _valueChangedCallback;

        public NumericPropertyBuilder([CallerMemberName] string ownerName = null)
        {
            _diagnosticBuilder = new DiagnosticBuilder { OwnerName = ownerName };
            _logHandlerBuilder = new LogHandlerBuilder(GetType());
            _basePropertyBuilder = new BasePropertyBuilder();
            Reset();
        }

        #region Properties

        public Action<string> LogHandler
        {
            get => _logHandlerBuilder.LogHandler;
            set => _logHandlerBuilder.LogHandler = value;
        }

        public INotificationLock NotificationLock { get; set; }

        public IIdGenerator<int> IdGenerator
        {
            get => _diagnosticBuilder.IdGenerator;
            set => _diagnosticBuilder.IdGenerator = value;
        }

        public string OwnerName
        {
            get => _diagnosticBuilder.OwnerName;
            set => _diagnosticBuilder.OwnerName = value;
        }

        public IDiagnosticHook DiagnosticHook
        {
            get => _diagnosticBuilder.DiagnosticHook;
            set => _diagnosticBuilder.DiagnosticHook = value;
        }

        public IBoundedValue<T> SourceValue { get; private set; }

        public IObservableValue<bool> ExternalReadOnly { get; private set; }

        public bool IsSourceNull => SourceValue == null;

        #endregion

        #region Setters

        public NumericPropertyBuilder<T> Reset()
        {
            SourceValue = null;
            ExternalReadOnly = null;
            _basePropertyBuilder.Reset();
            _unitParameters.Clear();
            _unit = null;
            _unitSource = null;
            _unitConverter = null;
            _increments = null;
            _incrementer = null;
            _decimalDigits = null;
            _delegatedSetter = null;
            _overrideBoundedValueReadOnly = false;
            _valueChangedCallback = null;
            return this;
        }

        public NumericPropertyBuilder<T> SetSourceValue(IBoundedValue<T> value)
        {
            SourceValue = value ?? throw new ArgumentNullException(nameof(value));
            return this;
        }

        /// <summary>
        /// The property shows the value in unit.
        /// </summary>
        public NumericPropertyBuilder<T> SetUnit(UnitType unit)
        {
            _unit = unit;
            _unitSource = null;
            return this;
        }

        /// <summary>
        /// The property shows the value in the unit of unitSource, and follows it when it changes.
        /// </summary>
        public NumericPropertyBuilder<T> SetUnit(IObservableValue<UnitType> unitSource)
        {
            _unitSource = unitSource ?? throw new ArgumentNullException(nameof(unitSource));
            _unit = null;
            return this;
        }

        /// <summary>
        /// Converts between the source value's unit and the shown unit instead of the unit table.
        /// </summary>
        public NumericPropertyBuilder<T> SetUnitConverter(IUnitConverter<T> unitConverter)
        {
            _unitConverter = unitConverter ?? throw new ArgumentNullException(nameof(unitConverter));
            return this;
        }

        /// <summary>
        /// While the property shows unit, it offers increments (defaultIncrement selected) and
        /// shows decimalDigit digits. A later entry for the same unit replaces the earlier one.
        /// </summary>
        public NumericPropertyBuilder<T> AddUnitParameters(UnitType unit, IEnumerable<T> increments, T defaultIncrement, int decimalDigit)
        {
            _unitParameters.RemoveAll(parameters => parameters.Unit == unit);
            _unitParameters.Add(new UnitParameters(unit, increments.ToList(), defaultIncrement, decimalDigit));
            return this;
        }

        /// <summary>
        /// The increments offered whatever the unit; the first one is selected.
        /// </summary>
        public NumericPropertyBuilder<T> SetIncrementPreDefined(IEnumerable<T> increments)
        {
            if (increments == null) throw new ArgumentNullException(nameof(increments));
            _increments = increments.ToList();
            _incrementer = null;
            return this;
        }

        public NumericPropertyBuilder<T> SetIncrementPreDefined(T increment)
        {
            return SetIncrementPreDefined(new[] { increment });
        }

        /// <summary>
        /// The incrementer stays owned by the caller.
        /// </summary>
        public NumericPropertyBuilder<T> SetIncrementPreDefined(IIncrementer<T> incrementer)
        {
            _incrementer = incrementer ?? throw new ArgumentNullException(nameof(incrementer));
            _increments = null;
            return this;
        }

        public NumericPropertyBuilder<T> SetDecimalDigits(int decimalDigits)
        {
            _decimalDigits = decimalDigits;
            return this;
        }

        public NumericPropertyBuilder<T> SetReadonly(bool readOnly = true)
        {
            _basePropertyBuilder.IsReadOnly = readOnly;
            return this;
        }

        /// <summary>
        /// The property is also read-only while externalReadOnly is true.
        /// </summary>
        public NumericPropertyBuilder<T> SetExternalReadOnly(IObservableValue<bool> externalReadOnly)
        {
            ExternalReadOnly = externalReadOnly;
            return this;
        }

        public NumericPropertyBuilder<T> SetColor(Color color)
        {
            _basePropertyBuilder.Color = color;
            return this;
        }

        /// <summary>
        /// Writes to the property go to delegatedSetter instead of the source value. With
        /// overrideBoundedValueReadOnly the property stays writable when the source value is
        /// read-only.
        /// </summary>
        public NumericPropertyBuilder<T> SetDelegatedSetter(Action<T> delegatedSetter, bool overrideBoundedValueReadOnly = false)
        {
            _delegatedSetter = delegatedSetter ?? throw new ArgumentNullException(nameof(delegatedSetter));
            _overrideBoundedValueReadOnly = overrideBoundedValueReadOnly;
            return this;
        }

        /// <summary>
        /// As the other overload, the property being read-only while externalReadOnly is true.
        /// </summary>
        public NumericPropertyBuilder<T> SetDelegatedSetter(Action<T> delegatedSetter, IObservableValue<bool> externalReadOnly)
        {
            SetDelegatedSetter(delegatedSetter, true);
            return SetExternalReadOnly(externalReadOnly);
        }

        /// <summary>
        /// callback runs after each change of the property's value.
        /// </summary>
        public NumericPropertyBuilder<T> SetValueChangedCallback(Action callback)
        {
            _valueChangedCallback = callback;
            return this;
        }

        #endregion

        #region BuildResult

        public NumericProperty<T> BuildResult(string debugName = null)
        {
            return BuildResult(_diagnosticBuilder.Build(debugName));
        }

        public NumericProperty<T> BuildResult(int uniqueId, string debugName = null)
        {
            return BuildResult(_diagnosticBuilder.Build(uniqueId, debugName));
        }

        private NumericProperty<T> BuildResult(DebugInformation debugInformation)
        {
            if (IsSourceNull)
                throw new NotSupportedException($"Value : {nameof(SourceValue)} has to be non null.");

            var converter = _unitConverter ?? CreateUnitConverter();
            NumericProperty<T> property = new SourceNumericProperty(SourceValue, _unitSource, converter, _increments,
                NotificationLock, OwnerName);
            if (_incrementer != null)
                property.Swap(SourceValue, converter, _incrementer);

            if (_delegatedSetter != null)
                property = new DelegatedNumericProperty<T>(property, _delegatedSetter, _overrideBoundedValueReadOnly);

            if (_unitParameters.Count > 0)
            {
                var autoSwap = new AutoSwapNumericPropertyDecorator<T>(property, new Dictionary<UnitType, UnitDependentProperties<T>>());
                foreach (var parameters in _unitParameters)
                    autoSwap.UpdateUnitParameters(parameters.Unit, parameters.Increments, parameters.DefaultIncrement, parameters.DecimalDigits);
                property = autoSwap;
            }

            property.DebugInformation = debugInformation;
            property.Color = _basePropertyBuilder.Color;
            if (_decimalDigits.HasValue && !_unitParameters.Any(parameters => parameters.Unit == property.Unit))
                property.DecimalDigits = _decimalDigits.Value;

            AttachExternalReadOnly(property, _basePropertyBuilder.IsReadOnly, ExternalReadOnly);
            AttachValueChangedCallback(property, _valueChangedCallback);

            if (_logHandlerBuilder.IsLogEnabled)
                _logHandlerBuilder.Log($"{_logHandlerBuilder.GetLogPrefix(nameof(BuildResult))}{debugInformation?.FullName} : \"{property.Value}\" ({property.Unit})");

            return property;
        }

        /// <summary>
        /// Converts from the source value's unit to the shown unit; where the two cannot be
        /// converted (a value without unit), the number is shown as it is.
        /// </summary>
        private IUnitConverter<T> CreateUnitConverter()
        {
            var sourceUnit = SourceValue.Unit;
            var targetUnit = _unitSource?.Value ?? _unit ?? sourceUnit;
            if (UnitUtils.IsConversionPossible(sourceUnit, targetUnit) && UnitUtils.IsConversionPossible(targetUnit, sourceUnit))
                return new UnitConverter<T>(targetUnit, sourceUnit);
            return new NullUnitConverter<T>(targetUnit, sourceUnit);
        }

        private static void AttachExternalReadOnly(NumericProperty<T> property, bool isReadOnly, IObservableValue<bool> externalReadOnly)
        {
            property.IsReadOnly = isReadOnly || (externalReadOnly?.Value ?? false);
            if (externalReadOnly != null)
                // The built read-only state holds only until the owner lifts it (a gate enabled later).
                externalReadOnly.ValueChanged += (sender, e) => property.IsReadOnly = (isReadOnly && property.IsReadOnly) || externalReadOnly.Value;
        }

        private static void AttachValueChangedCallback(INotifyPropertyChanged property, Action callback)
        {
            if (callback == null)
                return;
            property.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(NumericProperty<T>.Value))
                    callback();
            };
        }

        #endregion

        /// <summary>
        /// The property over the source value, its display unit following the unit source when
        /// there is one.
        /// </summary>
        internal sealed class SourceNumericProperty : NumericProperty<T>
        {
            public SourceNumericProperty(IBoundedValue<T> boundedValue, IObservableValue<UnitType> unitSource,
                IUnitConverter<T> unitConverter, IReadOnlyList<T> increments, INotificationLock notificationLock, string ownerName)
                : base(notificationLock, ownerName)
            {
                if (unitSource != null)
                    InitializeUnitInternal(unitSource, unitConverter, boundedValue);
                else
                    InitializeUnitInternal(unitConverter.TargetUnit, unitConverter, boundedValue);
                Initialize(boundedValue, increments);
            }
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
